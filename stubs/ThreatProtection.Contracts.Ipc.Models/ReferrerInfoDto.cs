// Stand-in for the maker's IPC contracts: a message the client app reads.
namespace ThreatProtection.Contracts.Ipc.Models
{
    public class ReferrerInfoDto
    {
    }
}
