// Stand-in for the file shield driver: no driver runs here, it only logs what it is asked to do.
using NLog;
using ThreatProtection.Wrapper.Contracts.FileMonitor;

namespace ThreatProtection.Wrapper.FileMonitor
{
    public class FileShield
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public void Start(ShieldConfig config)
        {
            _logger.Info("File shield started");
        }

        public void Stop()
        {
            _logger.Info("File shield stopped");
        }
    }
}
