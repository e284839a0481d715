// Stand-in for the maker's engine wrapper: what the native engine reports.
namespace ThreatProtection.Wrapper.Contracts.FileScanner
{
    public class WrapperScannerConfiguration
    {
        public HashProtectionCloud HashProtectionCloud { get; set; }
        public long Sizelimit { get; set; }
        public int Threshold_low { get; set; }
        public int Threshold_high { get; set; }
    }
}
