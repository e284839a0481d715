/*
 * Core enum for file actions; it declares no named values.
 */
namespace ThreatProtectionService.Core.Enums
{
    public enum FileAction
    {
    }
}
