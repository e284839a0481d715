/*
 * Core enum for scan outcomes; it declares no named values.
 */
namespace ThreatProtectionService.Core.Enums
{
    public enum ScanOutcome
    {
    }
}
