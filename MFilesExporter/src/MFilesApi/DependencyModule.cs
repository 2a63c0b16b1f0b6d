/*
 * Registers this assembly's types with Autofac: types in the factories namespace per resolve, and
 * types in the services namespace as single shared instances, each under its interfaces.
 */
using Autofac;

using MFilesApi.Factories;
using MFilesApi.Services;

namespace MFilesApi
{
    public class DependencyModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly).InNamespaceOf<FactoryMarker>().AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(ThisAssembly).InNamespaceOf<ServiceMarker>().AsImplementedInterfaces()
                .SingleInstance();
        }
    }
}
