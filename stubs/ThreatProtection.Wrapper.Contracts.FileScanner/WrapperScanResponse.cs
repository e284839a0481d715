// Stand-in for the maker's engine wrapper: what the native engine reports.
namespace ThreatProtection.Wrapper.Contracts.FileScanner
{
    public class WrapperScanResponse
    {
        public int Status { get; set; }
    }
}
