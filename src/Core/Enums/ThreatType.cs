/*
 * Core enum for threat types; it declares no named values.
 */
namespace ThreatProtectionService.Core.Enums
{
    public enum ThreatType
    {
    }
}
