using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Autofac;
using Autofac.Features.ResolveAnything;
using MFilesExporter.Models;
using MFilesExporter.Services;
using MFilesExporter.ViewModels;
using MFilesExporter.Views;

namespace MFilesExporter
{
    static class EntryPoint
    {
        /// <summary>
        /// Exports from the command line, or shows the window when there are no export arguments;
        /// the export's exit code is this process's own.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<AppModule>();
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            var container = builder.Build();
            return container.Resolve<ExportRunner>().Run(args, () => RunWindow(container));
        }

        /// <summary>
        /// The licence holder reads the stored licence before the dispatcher's context is set, so
        /// its blocking read cannot wait on the dispatcher; the view models made after it post to
        /// the dispatcher.
        /// </summary>
        private static ExportOutcome RunWindow(IContainer container)
        {
            container.Resolve<ILicensePresenter>();
            var app = new App();
            app.InitializeComponent();
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            var mainViewModel = container.Resolve<IMainViewModel>();
            var shell = new ShellView();
            shell.Main.DataContext = mainViewModel;
            shell.Commands.DataContext = container.Resolve<ITitleViewModel>();
            shell.TitleLicense.DataContext = container.Resolve<ITitleLicenseViewModel>();
            shell.License.DataContext = container.Resolve<ILicenseViewModel>();
            shell.Confirmation.DataContext = container.Resolve<IConfirmationViewModel>();
            container.Resolve<ApplicationHost>().Initialize(app, AppDomain.CurrentDomain);
            var window = new Window { Content = shell, DataContext = mainViewModel, Width = 1000, Height = 720 };
            window.SetBinding(Window.TitleProperty, nameof(IMainViewModel.Title));
            app.Run(window);
            return ExportOutcome.Success;
        }
    }
}
