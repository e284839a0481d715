/*
 * Mapped from WrapperUrlInfo: Timestamp 60 becomes one minute past the Unix epoch, FilterState 2
 * Whitelist.
 */
using System;
using ThreatProtectionService.Core.Enums;

namespace ThreatProtectionService.Core.Models.WebMonitor
{
    public class UrlInfo
    {
        public ReferrerFilterState FilterState { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
