/*
 * A file shield event; FilePath becomes FileActivityEventDto.Name when mapped.
 */
namespace ThreatProtectionService.Core.Models.FileMonitor
{
    public class FileProtectionEvent
    {
        public string FilePath { get; set; }
    }
}
