// Stand-in for the maker's engine wrapper: what the native engine reports.
namespace ThreatProtection.Wrapper.Contracts.WebMonitor
{
    public class WrapperUrlInfo
    {
        public int FilterState { get; set; }
        public long Timestamp { get; set; }
    }
}
