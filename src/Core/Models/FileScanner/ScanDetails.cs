/*
 * User-facing scan message; it maps to Message and MessageId in the IPC ScanDetailsDto.
 */
namespace ThreatProtectionService.Core.Models.FileScanner
{
    public class ScanDetails
    {
        public int UserMessageId { get; set; }
        public string UserMessage { get; set; }
    }
}
