/*
 * Holds the ScanStatus that the engine's integer status maps to.
 */
namespace ThreatProtectionService.Core.Models.FileScanner
{
    public class ScanResult
    {
        public ScanStatus Status { get; set; }
    }
}
