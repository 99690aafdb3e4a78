/*
 * Abstract base of the license key failures, so one catch clause can handle all of them.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public abstract class BackupClientLicenseKeyValidationException : Exception
    {
        public BackupClientLicenseKeyValidationException(string message)
            : base(message)
        {

        }
    }
}
