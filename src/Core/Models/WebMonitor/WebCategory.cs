/*
 * Model class for a web category; it declares no members.
 */
namespace ThreatProtectionService.Core.Models.WebMonitor
{
    public class WebCategory
    {
    }
}
