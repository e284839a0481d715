/*
 * Model class for protection settings; it declares no members.
 */
namespace ThreatProtectionService.Core.Models.Settings
{
    public class ThreatProtectionSettings
    {
    }
}
