using System;
using Autofac;
using MFilesExporter.Services;
using Serilog;
using MFilesExporter.Repositories;
using MFilesExporter.ViewModels;
using System.Windows;
using MFilesExporter.Factories;
using MFilesExporter.Models;
using System.Reactive.Subjects;
using System.Windows.Markup;

namespace MFilesExporter
{
    public partial class App : Application
    {
    }

    public class AppModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder c)
        {
            // One environment object is shared by every component that asks for it.
            c.RegisterType<ApplicationEnvironment>()
                .SingleInstance();

            // Every service in the namespace of the services marker becomes a singleton, so any
            // state it keeps lives for the whole run.
            c.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<ServicesMarker>()
                .AsImplementedInterfaces()
                .SingleInstance();

            // Factories, view models and repositories get a new instance on each resolve.
            c.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<FactoriesMarker>()
                .AsImplementedInterfaces();

            c.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<IMainViewModel>()
                .AsImplementedInterfaces();

            c.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<IFileRepository>()
                .AsImplementedInterfaces();

            // The logger is built once from the process command line, so logging options come from
            // the startup arguments.
            c.Register<ILogger>(context =>
            {
                var log = context.Resolve<LoggerFactory>()
                        .Create(Environment.GetCommandLineArgs())
                        .CreateLoggerConfiguration()
                        .CreateLogger();


                return log;
            }).SingleInstance();


            c.RegisterModule<MFilesApi.DependencyModule>();
        }
    }
}
