/*
 * License checks for backup client keys: fetching or validating a license, testing whether a key
 * is valid, and reading its expiration date and quota in gigabytes.
 */
using ManagementServer.Database.Model;
using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;

using System;

namespace ManagementServer.Service.BLL.Services
{
    public interface ILicenseService
    {
        License GetBackupClientLicense(string backupClientLicenseKey);
        /// <summary>
        /// Expiration and quota are nullable; the overloads accept a key string, an already fetched
        /// License, or an Amazon S3 compatible device.
        /// </summary>
        DateTime? GetExpirationDate(string licenseKey);
        DateTime? GetExpirationDate(License license);
        int? GetQuotaInGigabytes(AgentAmazonS3CompatibleDevice agentAmazonS3CompatibleDevice);
        int? GetQuotaInGigabytes(string backupClientLicenseKey);
        bool IsBackupClientLicenseKeyValid(string backupClientLicenseKey);
        License ValidateBackupClientLicense(string backupClientLicenseKey);
    }
}
