/*
 * Model class for certification data; it declares no members.
 */
namespace ThreatProtectionService.Core.Models.Certificate
{
    public class Certification
    {
    }
}
