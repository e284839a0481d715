/*
 * Engine status integers 0 to 5 map onto these in order; 6 fails.
 */
namespace ThreatProtectionService.Core.Models.FileScanner
{
    public enum ScanStatus
    {
        Clean,
        Malware,
        Undetected,
        Timeout,
        Excluded,
        Error
    }
}
