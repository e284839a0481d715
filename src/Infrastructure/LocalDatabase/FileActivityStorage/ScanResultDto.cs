/*
 * Stored form of ScanResult; its Status maps back unchanged.
 */
using ThreatProtectionService.Core.Models.FileScanner;

namespace ThreatProtectionService.Infrastructure.LocalDatabase.FileActivityStorage
{
    public class ScanResultDto
    {
        public ScanStatus Status { get; set; }
    }
}
