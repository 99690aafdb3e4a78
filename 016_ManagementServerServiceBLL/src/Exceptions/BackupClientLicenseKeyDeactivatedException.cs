/*
 * One of the license key validation failures, for a deactivated key; its message is fixed.
 */
namespace ManagementServer.Service.BLL.Exceptions
{
    public class BackupClientLicenseKeyDeactivatedException : BackupClientLicenseKeyValidationException
    {
        public BackupClientLicenseKeyDeactivatedException()
            : base("The backup client license key was deactivated.")
        {

        }
    }
}
