/*
 * Values run 0 to 2 here, while the engine reports them as 1 to 3.
 */
namespace ThreatProtectionService.Core.Enums
{
    public enum ReferrerFilterState
    {
        Standard,
        Whitelist,
        Blacklist
    }
}
