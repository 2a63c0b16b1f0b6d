/*
 * Registers the factory-namespace types of this assembly anew per resolve and the
 * service-namespace types as one shared instance each, under all their interfaces.
 */
using Autofac;

namespace MFilesApi
{
	public class ServicesModule : Module
	{
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly).InNamespaceOf<Factories.FactoryMarker>().AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(ThisAssembly).InNamespaceOf<Services.ServiceMarker>().AsImplementedInterfaces().SingleInstance();
        }
    }
}
