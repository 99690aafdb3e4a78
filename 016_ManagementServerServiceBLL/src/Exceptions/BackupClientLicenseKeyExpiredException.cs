/*
 * License key validation failure for an expired key; the message is fixed and carries no date.
 */
namespace ManagementServer.Service.BLL.Exceptions
{
    public class BackupClientLicenseKeyExpiredException : BackupClientLicenseKeyValidationException
    {
        public BackupClientLicenseKeyExpiredException()
            : base("The backup client license key has expired.")
        {

        }
    }
}
