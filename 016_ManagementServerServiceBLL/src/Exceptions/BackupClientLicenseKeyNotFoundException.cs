/*
 * A single license key failure covering both an invalid key and one that doesn't exist, with one
 * fixed message.
 */
namespace ManagementServer.Service.BLL.Exceptions
{
    public class BackupClientLicenseKeyNotFoundException : BackupClientLicenseKeyValidationException
    {
        public BackupClientLicenseKeyNotFoundException()
            : base("The backup client license key is invalid or does not exist.")
        {

        }
    }
}
