/*
 * Gives shared code access to a model's file backup job settings.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public interface IFileBackupJobAccessor
    {
        FileBackupJob FileBackupJob { get; set; }
    }
}
