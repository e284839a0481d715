using AutoMapper;
using ThreatProtection.Wrapper.Contracts.FileMonitor;
using ThreatProtection.Wrapper.FileMonitor;
using ThreatProtectionService.Core.Interfaces;
using ThreatProtectionService.Core.Models.FileMonitor;

namespace ThreatProtectionService.Services
{
    /// <summary>
    /// Runs the file shield from the moment the container creates it until Stop.
    /// </summary>
    public class FileMonitorService : IThreatProtectionService
    {
        private readonly FileShield _fileShield;

        public FileMonitorService(IMapper mapper, FileShield fileShield)
        {
            _fileShield = fileShield;
            _fileShield.Start(mapper.Map<ShieldConfig>(new MonitorConfig()));
        }

        public void Stop()
        {
            _fileShield.Stop();
        }
    }
}
