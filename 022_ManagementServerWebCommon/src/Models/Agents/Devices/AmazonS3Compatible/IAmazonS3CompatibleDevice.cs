/*
 * Describes an agent's S3-compatible backup destination: endpoint URL, access keys, bucket,
 * encryption key and an optional whole-gigabyte quota. The name, domain, machine name, user name
 * and backup directory come from the inherited interfaces.
 */
using ManagementServer.Web.Common.Models.AmazonS3Compatible;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Resources;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible
{
    public interface IAmazonS3CompatibleDevice : IAmazonS3CompatibleDeviceBase, IDevice, IAmazonS3CompatibleUserNameBackupDirectory
    {
        string URL { get; set; }

        string AccessKeyId { get; set; }

        string SecretAccessKey { get; set; }

        string BucketName { get; set; }

        string EncryptionKey { get; set; }

        int? QuotaInGigabytes { get; set; }
    }
}
