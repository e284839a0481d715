/*
 * Stored record for file activity details; it declares no members.
 */
namespace ThreatProtectionService.Infrastructure.LocalDatabase.FileActivityStorage
{
    public class FileActivityDetailsDto
    {
    }
}
