/*
 * Answers yes/no questions about a job: what kind of device its destination is, whether the job is
 * new, and which secrets it needs (encryption key, run-as password, email server password). It
 * also gives the encryption type and checks whether a device path exists on the agent.
 */
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Common.Helpers
{
    public interface IJobHelper
    {
        bool IsDestinationACloudDevice();

        bool IsNotDestinationACloudDevice();

        bool IsDestinationAnAmazonS3Device();

        bool IsJobNew();

        bool RequiresEncryptionKey();

        EncryptionType GetEncryptionType();

        bool RequiresRunAsPassword();

        bool RequiresEmailServerPassword();

        bool DestinationExistsOnAgent(string devicePath);

        bool IsAmazonS3OrCloudStorageDevice();

        bool IsAmazonS3CompatibleDevice();

        bool IsLocalOrNetworkDevice();
    }
}
