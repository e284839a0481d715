// Stand-in for the maker's engine wrapper: what the native engine reports.
namespace ThreatProtection.Wrapper.Contracts.WebMonitor
{
    public class WrapperWebCategory
    {
    }
}
