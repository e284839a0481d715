/*
 * Entry point that creates the threat protection application object and passes it the command-line
 * arguments; the process exit code comes from Environment.ExitCode, not from the returned value.
 */
using Autofac;
using Nord.Common.Classes;
using NLog;
using ThreatProtectionService.Infrastructure.Logging;
using ThreatProtectionService.Configuration;
using Nord.Common.Interfaces;

namespace ThreatProtectionService
{
    internal static class Program
        {
            static void Main(string[] args)
            {
                var app = new ThreatProtectionServiceApp();
                app.Main(args);
            }
        }
}
