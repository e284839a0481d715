/*
 * Builds the Autofac container that the service and the tests resolve from. Every type registered
 * here is a single instance per container, so IpcRouteLogger and any other user of IPipeDiscovery
 * share one PipeDiscovery, whose watcher raises the removal events that Setup subscribes to.
 * FileMonitorService starts the file shield in its constructor, so resolving
 * IThreatProtectionService already starts protection.
 */
using Autofac;
using Autofac.Extras.NLog;
using Nord.Communication.Ipc.Discovery;
using Nord.Communication.Ipc.Routing.Server;
using ThreatProtection.Wrapper.FileMonitor;
using ThreatProtectionService.Api;
using ThreatProtectionService.Core.Interfaces;
using ThreatProtectionService.Core.Interfaces.CrashReporting;
using ThreatProtectionService.Infrastructure.CrashReporting;
using ThreatProtectionService.Services;

namespace ThreatProtectionService.Configuration
{
    public static class ContainerProvider
    {
        public static IContainer BuildContainer()
        {
            var builder = new ContainerBuilder();

            builder.RegisterModule<NLogModule>();
            builder.RegisterModule<AutoMapperModule>();

            builder.RegisterType<Service>().SingleInstance();
            builder.RegisterType<FileMonitorService>().As<IThreatProtectionService>().SingleInstance();
            builder.RegisterType<FileShield>().SingleInstance();
            builder.RegisterType<FileCrashReporting>().As<ICrashReporting>().SingleInstance();
            builder.RegisterType<IpcRouteLogger>().As<IIpcRouteLogger>().SingleInstance();
            builder.RegisterType<PipeDiscovery>().As<IPipeDiscovery>().SingleInstance();
            builder.RegisterType<NordGrpcServerRouter>().SingleInstance();

            return builder.Build();
        }
    }
}
