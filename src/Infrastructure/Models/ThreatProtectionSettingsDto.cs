/*
 * Stored form of the protection settings; it declares no members.
 */
namespace ThreatProtectionService.Infrastructure.Models
{
    public class ThreatProtectionSettingsDto
    {
    }
}
