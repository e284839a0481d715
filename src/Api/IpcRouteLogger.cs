/*
 * Logs, at Info level, each channel removal that IPipeDiscovery raises, with the pipe name and
 * capability. Nothing is logged before Setup runs, and each further Setup call adds another
 * handler, so every removal would then be logged once more.
 */
using System.Threading.Tasks;
using NLog;
using Nord.Communication.Ipc.Discovery;

namespace ThreatProtectionService.Api
{
    public class IpcRouteLogger : IIpcRouteLogger
    {
        private readonly ILogger _logger;
        private readonly IPipeDiscovery _pipeDiscovery;

        public IpcRouteLogger(ILogger logger, IPipeDiscovery pipeDiscovery)
        {
            _logger = logger;
            _pipeDiscovery = pipeDiscovery;
        }

        public void Setup()
        {
            _pipeDiscovery.OnPipeRemoved += (pipeName, capability) =>
            {
                _logger.Info($"IPC channel removed: {pipeName} [{capability}]");
                return Task.CompletedTask;
            };
        }
    }
}
