/*
 * Sets up the Autofac container for the app. Services are found by namespace scan and shared as
 * single instances. Factories, view models and repositories are found the same way, but Autofac's
 * default gives a new instance on each resolve. The logger is built once from the command-line
 * arguments, and the MFilesApi module adds its own registrations.
 */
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
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<ApplicationEnvironment>()
                .SingleInstance();

            // Each type in the namespace of ServicesMarker is exposed only through the interfaces
            // it implements, never as its concrete type.
            builder.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<ServicesMarker>()
                .AsImplementedInterfaces()
                .SingleInstance();

            builder.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<FactoriesMarker>()
                .AsImplementedInterfaces();

            builder.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<IMainViewModel>()
                .AsImplementedInterfaces();

            builder.RegisterAssemblyTypes(ThisAssembly)
                .InNamespaceOf<IFileRepository>()
                .AsImplementedInterfaces();

            // The delegate runs on the first resolve of ILogger, and SingleInstance then reuses
            // that logger for every later consumer.
            builder.Register<ILogger>(context =>
            {
                return context.Resolve<LoggerFactory>()
                        .Create(Environment.GetCommandLineArgs())
                        .CreateLoggerConfiguration()
                        .CreateLogger();
            }).SingleInstance();


            builder.RegisterModule<MFilesApi.DependencyModule>();
        }
    }
}
