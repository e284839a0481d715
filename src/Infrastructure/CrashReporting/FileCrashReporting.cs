using System;
using System.IO;
using ThreatProtectionService.Core.Interfaces.CrashReporting;
using ThreatProtectionService.Infrastructure.Logging;

namespace ThreatProtectionService.Infrastructure.CrashReporting
{
    /// <summary>
    /// Writes each exception to its own crash report file in the log folder.
    /// </summary>
    public class FileCrashReporting : ICrashReporting
    {
        public void SendException(Exception exception)
        {
            Directory.CreateDirectory(LogConfiguration.LogFolder);
            var fileName = $"crash-{DateTime.UtcNow:yyyyMMdd-HHmmss-fff}.txt";
            File.WriteAllText(Path.Combine(LogConfiguration.LogFolder, fileName), exception.ToString());
        }
    }
}
