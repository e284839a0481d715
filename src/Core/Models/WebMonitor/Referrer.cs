/*
 * Mapped from WrapperReferrer: the Unix-seconds Timestamp becomes a UTC DateTimeOffset, and engine
 * FilterState 1 to 3 becomes Standard, Whitelist, Blacklist.
 */
using System;
using ThreatProtectionService.Core.Enums;

namespace ThreatProtectionService.Core.Models.WebMonitor
{
    public class Referrer
    {
        public DateTimeOffset Timestamp { get; set; }
        public string ReferrerName { get; set; }
        public ReferrerFilterState FilterState { get; set; }
        public int ReferrerId { get; set; }
    }
}
