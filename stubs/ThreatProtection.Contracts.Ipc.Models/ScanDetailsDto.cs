// Stand-in for the maker's IPC contracts: a message the client app reads.
namespace ThreatProtection.Contracts.Ipc.Models
{
    public class ScanDetailsDto
    {
        public string Message { get; set; }
        public int MessageId { get; set; }
    }
}
