/*
 * Model class for file activity details; it declares no members.
 */
namespace ThreatProtectionService.Core.Models.FileActivity
{
    public class FileActivityDetails
    {
    }
}
