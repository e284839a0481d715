/*
 * Id of a file in scan; the mapper turns it into FileInScanDto's string Id.
 */
using System;

namespace ThreatProtectionService.Core.Models.FileActivity
{
    public class FileInScanInfo
    {
        public Guid Id { get; set; }
    }
}
