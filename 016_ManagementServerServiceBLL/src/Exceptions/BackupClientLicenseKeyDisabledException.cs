/*
 * License key validation failure for a disabled key, with a fixed message and no extra data.
 */
namespace ManagementServer.Service.BLL.Exceptions
{
    public class BackupClientLicenseKeyDisabledException : BackupClientLicenseKeyValidationException
    {
        public BackupClientLicenseKeyDisabledException()
            : base("The backup client license key is disabled.")
        {

        }
    }
}
