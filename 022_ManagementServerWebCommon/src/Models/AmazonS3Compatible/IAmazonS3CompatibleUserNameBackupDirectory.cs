/*
 * A shared user name and backup directory pair, inherited by S3-compatible devices and by cloud
 * storage accounts.
 */
using ManagementServer.Web.Common.Resources;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.AmazonS3Compatible
{
    public interface IAmazonS3CompatibleUserNameBackupDirectory
    {
        string UserName { get; set; }

        string BackupDirectory { get; set; }
    }
}
