// Stand-in for the maker's engine wrapper: the file shield's settings.
namespace ThreatProtection.Wrapper.Contracts.FileMonitor
{
    public class ShieldConfig
    {
    }
}
