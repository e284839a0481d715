/*
 * FileMonitorService maps a new, empty MonitorConfig into the ShieldConfig that the shield starts
 * with.
 */
namespace ThreatProtectionService.Core.Models.FileMonitor
{
    public class MonitorConfig
    {
    }
}
