/*
 * Prepares the runtime, builds the dependency container and runs the Service resolved from it. The
 * constructor enables TLS 1.2 and 1.3 and seeds the sandbox assembly cache, which both
 * GetAppVersion methods later read for the entry assembly path. Main enables logging before
 * anything else, fixes the entry assembly when hosted under CustomAppDomainManager, then resolves
 * and runs Service. It returns Environment.ExitCode, and Terminate stops that same Service
 * instance.
 */
using Autofac;
using AutoMapper;
using Nord.Common.Classes;
using Nord.Common.Interfaces;
using Nord.Common.Remoting;
using NLog;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using ThreatProtectionService.Configuration;
using ThreatProtectionService.Infrastructure.Logging;
using Autofac.Extras.NLog;
using Liberation.Configuration;
using System.Runtime.Versioning;

namespace ThreatProtectionService
{
    public class ThreatProtectionServiceApp : SingletonMarshalByRefObject, IApplication
    {
        private Service _service;

        public string AppName { get; }

        public ThreatProtectionServiceApp()
        {
            AppName = "dravirel-threatprotection-service-app";
            InitializeCLR();
        }

        public int Main(string[] args)
        {
            LogConfiguration.EnableLogging();

            var container = ContainerProvider.BuildContainer();

            // Under a custom domain manager, the domain manager's entry assembly is set by
            // reflection to the executing assembly.
            if (AppDomain.CurrentDomain.DomainManager is CustomAppDomainManager)
                SetEntryAssembly(Assembly.GetExecutingAssembly());

            try
            {
                LogManager.GetCurrentClassLogger().Debug("Starting Program.Main()");
                _service = container.Resolve<Service>();
                _service.Run();
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error(ex);
                Environment.ExitCode = 1;
            }

            return Environment.ExitCode;
        }

        /// <summary>
        /// Writes the private m_entryAssembly field of the current AppDomainManager. If the type
        /// name, the type or the field cannot be found, each check returns quietly and nothing
        /// changes.
        /// </summary>
        private void SetEntryAssembly(Assembly assembly)
        {
            var typeName = typeof(AppDomainManager).AssemblyQualifiedName;
            if (String.IsNullOrEmpty(typeName)) return;

            var type = Type.GetType(typeName);
            if (type == null) return;

            var field = type.GetField("m_entryAssembly", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field == null) return;

            field.SetValue(AppDomain.CurrentDomain.DomainManager, assembly);
        }

        private void InitializeCLR()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;

            var assembly = Assembly.GetEntryAssembly();
            var processFileName = Process.GetCurrentProcess().MainModule?.FileName;
            // When the runtime reports no entry assembly, the assembly holding Service is used
            // instead. Any failure there is logged and rethrown, so construction fails.
            if (assembly != null)
            {
                SandboxAssembliesCache.Initialize(assembly, processFileName);
                return;
            }

            try
            {
                assembly = Assembly.GetAssembly(typeof(Service));
                SandboxAssembliesCache.Initialize(assembly, processFileName);
            }
            catch (Exception ex)
            {
                var logger = LogManager.GetLogger("Program");
                logger.Error(() => ex.ToString());
                throw;
            }
        }

        private Version GetAppVersion()
        {
            var fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(SandboxAssembliesCache.EntryAssemblyLocation());
            var fileVersion = fvi.ProductVersion ?? fvi.FileVersion;

            // Only the part before the first hyphen is parsed, e.g. "2.4.1-beta" splits into
            // "2.4.1" and "beta" and becomes Version 2.4.1. A null or empty version yields null,
            // and text Version cannot parse makes the constructor throw.
            return string.IsNullOrEmpty(fileVersion) ?
                null :
                new Version(fileVersion.Split(new char[] {'-'}).FirstOrDefault() ?? fileVersion);
        }

        public int Terminate()
        {
            // If Main never resolved Service, there is nothing to stop and Terminate still returns
            // 0.
            _service?.Stop();
            return 0;
        }

        /// <summary>
        /// Update notifications are accepted and ignored.
        /// </summary>
        public void UpdatesFound(UpdateFoundEventArgs e) { }
        public void NoUpdatesFound() { }
        public void UpdateInstalled() { }
        public void UpdateRequiresReboot() { }
        public void UpdateRequiresAppShutdown(UpdateInfo e) { }
        public void UpdateCancelled() { }
        public event EventHandler<AppReadyEventArgs> AppReady;
        public event EventHandler CheckForUpdates;
        public event EventHandler RequestRestart;

        /// <summary>
        /// Recomputed from the file version info on every read.
        /// </summary>
        public Version AppVersion => GetAppVersion();
    }
}
