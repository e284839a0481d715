/*
 * Core enum for file activity event types; it declares no named values.
 */
namespace ThreatProtectionService.Core.Enums
{
    public enum FileActivityEventType
    {
    }
}
