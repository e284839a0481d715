/*
 * A protection component that can be stopped; FileMonitorService stops the file shield here.
 */
namespace ThreatProtectionService.Core.Interfaces
{
    public interface IThreatProtectionService
    {
        void Stop();
    }
}
