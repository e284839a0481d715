// Stand-in for the maker's engine wrapper: what the native engine reports.
namespace ThreatProtection.Wrapper.Contracts.WebMonitor
{
    public class WrapperReferrer
    {
        public long Timestamp { get; set; }
        public string Referer { get; set; }
        public int FilterState { get; set; }
        public int RefererId { get; set; }
    }
}
