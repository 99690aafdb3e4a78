/*
 * Maps LicenseStatus.Normal to "NORM" and Evaluation to "EVAL".
 */
using System;
using ManagementServer.Common;

namespace ManagementServer.Service.BLL.Helpers
{
    public class LicenseStatusHelper
    {
        internal static string GetLicenseStatus(LicenseStatus licenseStatus)
        {
            if (licenseStatus == LicenseStatus.Normal) return "NORM";
            if (licenseStatus == LicenseStatus.Evaluation) return "EVAL";
            // Any other value throws.
            throw new NotImplementedException(licenseStatus.ToString());
        }
    }
}
