// Stand-in for the maker's engine wrapper: what the native engine reports.
namespace ThreatProtection.Wrapper.Contracts.FileScanner
{
    public class WrapperScanDetails
    {
        public int UserMessageId { get; set; }
        public string UserMessage { get; set; }
    }
}
