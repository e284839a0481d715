/*
 * Stored form of ScanDetails; with the same property names, it maps both ways.
 */
namespace ThreatProtectionService.Infrastructure.LocalDatabase.FileActivityStorage
{
    public class ScanDetailsDto
    {
        public int UserMessageId { get; set; }
        public string UserMessage { get; set; }
    }
}
