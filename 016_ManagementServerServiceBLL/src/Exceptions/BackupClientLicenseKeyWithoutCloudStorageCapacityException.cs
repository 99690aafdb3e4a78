/*
 * License key validation failure for a key that has no cloud storage capacity; the message is
 * fixed.
 */
namespace ManagementServer.Service.BLL.Exceptions
{
    public class BackupClientLicenseKeyWithoutCloudStorageCapacityException : BackupClientLicenseKeyValidationException
    {
        public BackupClientLicenseKeyWithoutCloudStorageCapacityException()
           : base("The backup client license key doesn't have any cloud storage capacity.")
        {

        }
    }
}
