/*
 * Hosts the threat protection workers for the life of the process. Run installs process-wide
 * exception logging, starts IPC route logging and pipe discovery, then passes OnStop to the
 * console exit waiter. OnStop is reached three ways: the console exit callback, the public Stop,
 * and pipe discovery reporting that no app channel is left. It stops every injected
 * IThreatProtectionService in enumeration order. Start-up failures are logged, sent to crash
 * reporting and turned into exit code 1.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using ThreatProtectionService.Core.Interfaces;
using Liberation.Configuration;
using NLog;
using System.Threading.Tasks;
using ThreatProtectionService.Core.Interfaces.CrashReporting;
using ThreatProtectionService.Infrastructure.Windows;
using Nord.Communication.Ipc.Discovery;
using Nord.Communication.Ipc.Routing.Server;
using ThreatProtectionService.Api;

namespace ThreatProtectionService
{
    public class Service
    {
        private readonly ILogger _logger;
        private readonly IEnumerable<IThreatProtectionService> _threatProtectionServices;
        private readonly ICrashReporting _crashReporting;
        private readonly IIpcRouteLogger _ipcRouteLogger;
        private readonly IPipeDiscovery _pipeDiscovery;

        public Service(ILogger logger, IEnumerable<IThreatProtectionService> threatProtectionServices,
            ICrashReporting crashReporting, IIpcRouteLogger ipcRouteLogger, IPipeDiscovery pipeDiscovery,
            NordGrpcServerRouter router)
        {
            _logger = logger;
            _threatProtectionServices = threatProtectionServices;
            _crashReporting = crashReporting;
            _ipcRouteLogger = ipcRouteLogger;
            _pipeDiscovery = pipeDiscovery;
        }

        /// <summary>
        /// Both arguments are ignored and only the count of remaining app channels matters. With
        /// two app pipes open, removing one does nothing, while removing the last one stops all
        /// services.
        /// </summary>
        private Task OnPipeRemoved(string pipename, string capability)
        {
            if (_pipeDiscovery.ChannelsOfCapability("NordVpnApp").Length == 0)
            {
                OnStop();
            }

            return Task.CompletedTask;
        }

        public void Run()
        {
            try
            {
                // Runs first so that exceptions from other threads or unobserved tasks during
                // start-up are already logged.
                SetupUnhandledExceptionLogging();

                OnStart();

                Win32ConsoleExitWaiter.CreateConsoleWindowWithExitCallBack(OnStop);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // Crash reporting may be absent, hence the null check;
                // ThreatProtectionServiceApp.Main returns the exit code of 1.
                _crashReporting?.SendException(e);
                Environment.ExitCode = 1;
            }
        }

        public void Stop()
        {
            OnStop();
        }

        private void OnStart()
        {
            var bitness = Environment.Is64BitProcess ? "64" : "32";

            _ipcRouteLogger.Setup();

            // The handler is attached before setup starts, so no pipe removed during setup is missed.
            _pipeDiscovery.OnPipeRemoved += OnPipeRemoved;
            _pipeDiscovery.InitialSetup().SafeIgnore(false);

            _logger.Info($"DraviRel Threat Protection service started [{GetAppVersion()}]. Running as [{bitness} bit] process");

            Console.WriteLine("Press any key to exit...");
        }

        private void OnStop()
        {
            Console.WriteLine("Stopping Threat Protection...");
            foreach (var threatProtectionService in _threatProtectionServices)
                threatProtectionService.Stop();

            Console.WriteLine("Stopping gRPC...");

            _logger.Info("DraviRel Threat Protection service stopping");
        }

        private string GetAppVersion()
        {
            var fvi = FileVersionInfo.GetVersionInfo(SandboxAssembliesCache.EntryAssemblyLocation());
            // FileVersion is used only when ProductVersion is null, so an empty product version is
            // returned as is.
            return fvi.ProductVersion ?? fvi.FileVersion;
        }

        private void SetupUnhandledExceptionLogging()
        {
            TaskScheduler.UnobservedTaskException += (s, e) => { LogException("UnobservedTaskException", e.Exception); };
            // ExceptionObject is cast with as, so a thrown object that is not an Exception is
            // logged as a null exception with only the source text.
            AppDomain.CurrentDomain.UnhandledException +=
                (s, e) => { LogException("UnhandledDomainException", e.ExceptionObject as Exception); };
        }

        private void LogException(string source, Exception ex)
        {
            _logger.Error(ex, source);
        }
    }
}
