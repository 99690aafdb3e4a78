/*
 * License key validation failure raised when the license's upgrade subscription, not the key
 * itself, has expired.
 */
namespace ManagementServer.Service.BLL.Exceptions
{
    public class BackupClientLicenseKeyUpgradeSubscriptionExpiredException : BackupClientLicenseKeyValidationException
    {
        public BackupClientLicenseKeyUpgradeSubscriptionExpiredException()
            : base("The backup client license's upgrade subscription has expired.")
        {

        }
    }
}
