/*
 * Extends the S3-compatible device with a ConfirmEncryptionKey field, which pairs with the
 * inherited EncryptionKey so the key can be entered twice.
 */
using ManagementServer.Web.Common.Models.AmazonS3Compatible;
using ManagementServer.Web.Common.Resources;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible
{
    public interface IAmazonS3CompatibleDeviceViewModel : IAmazonS3CompatibleDevice, IAmazonS3CompatibleDeviceBase, IAmazonS3CompatibleUserNameBackupDirectory
    {
        string ConfirmEncryptionKey { get; set; }
    }
}
