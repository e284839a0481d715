/*
 * Sets up NLog in code, replacing any existing configuration: every level from Debug to Fatal goes
 * both to the console and to ThreatProtectionService.log under LogFolder, which FileCrashReporting
 * shares for its crash files. LogFolder is taken from the program's base directory, not the
 * working directory.
 */
using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace ThreatProtectionService.Infrastructure.Logging
{
    public static class LogConfiguration
    {
        /// <summary>
        /// The logs/ folder beside the program, which also holds the crash reports.
        /// </summary>
        public static string LogFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");

        public static void EnableLogging()
        {
            const string layout = "${longdate} ${level:uppercase=true} ${logger:shortName=true} ${message} ${exception:format=tostring}";
            var config = new LoggingConfiguration();
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, new ConsoleTarget("console") { Layout = layout });
            config.AddRule(LogLevel.Debug, LogLevel.Fatal,
                new FileTarget("file") { Layout = layout, FileName = Path.Combine(LogFolder, "ThreatProtectionService.log") });
            LogManager.Configuration = config;
        }
    }
}
