/*
 * Scanner settings from the engine: the two extension lists of HashProtectionCloud are flattened
 * here, beside the size limit and both thresholds.
 */
using System.Collections.Generic;

namespace ThreatProtectionService.Core.Models.FileScanner
{
    public class ScannerConfiguration
    {
        public List<string> PortableExecutableExtensions { get; set; }
        public List<string> OtherExtensions { get; set; }
        public long SizeLimit { get; set; }
        public int ThresholdLow { get; set; }
        public int ThresholdHigh { get; set; }
    }
}
