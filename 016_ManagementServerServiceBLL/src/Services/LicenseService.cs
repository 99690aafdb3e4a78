/*
 * Checks backup client license keys against a license server and derives quota and expiration
 * values from the returned license. Each lookup asks the factory for a fresh API client built on
 * the base URI fixed in the constructor, fetches the license, and discards it unless it is for the
 * BackupClient product. ValidateBackupClientLicense adds state and date checks on top of that,
 * each failing with its own exception, and the other members reuse these lookups.
 */
using System;
using ManagementServer.Database.Model;
using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;
using ILicenseServerApiClient = ManagementServer.LicenseServerClient.LicenseServerApi.ILicenseServerApiClient;
using LicenseServerApiClient = ManagementServer.LicenseServerClient.LicenseServerApi.LicenseServerApiClient;

namespace ManagementServer.Service.BLL.Services
{
	public class LicenseServerApiClientFactory : ILicenseServerApiClientFactory
	{
		/// <summary>
		/// A new client is created on every call; nothing is cached.
		/// </summary>
		public ILicenseServerApiClient Create(string licenseServerClientBaseUri)
		{
			return new LicenseServerApiClient(licenseServerClientBaseUri);
		}
	}

	public class LicenseService : ILicenseService
	{
		private readonly IDateTimeProvider dateTimeProvider;
		private readonly ILicenseServerApiClientFactory licenseServerApiClientFactory;
		private readonly string licenseServerClientBaseUri;

		/// <summary>
		/// The constructors chain. Without extra arguments, the factory defaults to
		/// LicenseServerApiClientFactory and the base URI to the common license service URI.
		/// </summary>
		public LicenseService(IDateTimeProvider dateTimeProvider) :
			this(dateTimeProvider, new LicenseServerApiClientFactory())
		{
		}

		public LicenseService(IDateTimeProvider dateTimeProvider, ILicenseServerApiClientFactory licenseServerApiClientFactory) :
			this(LicenseServer.Common.LicenseService.Uri.AbsoluteUri, dateTimeProvider, licenseServerApiClientFactory)
		{
		}

		public LicenseService(string baseUri, IDateTimeProvider dateTimeProvider, ILicenseServerApiClientFactory licenseServerApiClientFactory)
		{
			// A null or empty base URI leaves licenseServerClientBaseUri null, and that null is
			// handed to the factory as is; otherwise an api segment is appended to the base.
			if (!string.IsNullOrEmpty(baseUri))
			{
				licenseServerClientBaseUri = UrlCombineLib.UrlCombine.Combine(baseUri, "api");
			}

			this.dateTimeProvider = dateTimeProvider;
			this.licenseServerApiClientFactory = licenseServerApiClientFactory;
		}

		public bool IsBackupClientLicenseKeyValid(string backupClientLicenseKey)
		{
			// This never returns false: an invalid key surfaces as one of the exceptions thrown by
			// ValidateBackupClientLicense.
			ValidateBackupClientLicense(backupClientLicenseKey);
			return true;
		}

		public int? GetQuotaInGigabytes(string backupClientLicenseKey)
		{
			var license = GetBackupClientLicense(backupClientLicenseKey);
			return license.StorageServerDataStorageQuotaGigabytes;
		}

		public LicenseServerClient.LicenseServer.Web.Models.License GetBackupClientLicense(string backupClientLicenseKey)
		{
			var licenseServerApiClient = licenseServerApiClientFactory.Create(licenseServerClientBaseUri);

			var license = licenseServerApiClient.GetLicense(backupClientLicenseKey);

			// Unknown keys and licenses for other product types both come back as null.
			if (license == null || license.ProductType != LicenseProductType.BackupClient)
			{
				return null;
			}

			return license;
		}

		public LicenseServerClient.LicenseServer.Web.Models.License ValidateBackupClientLicense(string backupClientLicenseKey)
		{
			var license = GetBackupClientLicense(backupClientLicenseKey);

			if (license == null)
			{
				throw new Exceptions.BackupClientLicenseKeyNotFoundException();
			}

			if (!license.Enabled)
			{
				throw new Exceptions.BackupClientLicenseKeyDisabledException();
			}

			// The checks run in this order and the first failure wins. A date equal to the current
			// UTC time counts as past, so an ExpirationDate of 12:00 UTC is already expired when
			// UtcNow is 12:00.
			if (license.ExpirationDate.HasValue)
			{
				if (license.ExpirationDate.Value.UtcDateTime <= dateTimeProvider.UtcNow)
				{
					throw new Exceptions.BackupClientLicenseKeyExpiredException();
				}
			}

			if (license.DeactivationDate.HasValue)
			{
				if (license.DeactivationDate.Value.UtcDateTime <= dateTimeProvider.UtcNow)
				{
					throw new Exceptions.BackupClientLicenseKeyDeactivatedException();
				}
			}

			if (license.UpgradeExpirationDate.HasValue)
			{
				if (license.UpgradeExpirationDate.Value.UtcDateTime <= dateTimeProvider.UtcNow)
				{
					throw new Exceptions.BackupClientLicenseKeyUpgradeSubscriptionExpiredException();
				}
			}

			// A missing quota and a quota of 0 are both rejected.
			if (!license.StorageServerDataStorageQuotaGigabytes.HasValue || license.StorageServerDataStorageQuotaGigabytes.Value == 0)
			{
				throw new Exceptions.BackupClientLicenseKeyWithoutCloudStorageCapacityException();
			}

			return license;
		}

		/// <summary>
		/// Return the expiration date as earliest one of subscription/license expiration and upgrade subscription expiration. 
		/// </summary>
		public DateTime? GetExpirationDate(string licenseKey)
		{
			var license = GetBackupClientLicense(licenseKey);
			return GetExpirationDate(license);
		}

		/// <summary>
		/// Return the expiration date as earliest one of subscription/license expiration and upgrade subscription expiration. 
		/// </summary>
		public DateTime? GetExpirationDate(LicenseServerClient.LicenseServer.Web.Models.License license)
		{
			if (license == null)
			{
				return null;
			}

			// For example, an ExpirationDate 10 days ahead and an UpgradeExpirationDate 5 days
			// ahead yield the upgrade date; when only one of them is set, that one is returned.
			if (!license.ExpirationDate.HasValue && !license.UpgradeExpirationDate.HasValue)
			{
				return null;
			}
			else if (!license.ExpirationDate.HasValue)
			{
				return license.UpgradeExpirationDate.Value.UtcDateTime;
			}
			else if (!license.UpgradeExpirationDate.HasValue)
			{
				return license.ExpirationDate.Value.UtcDateTime;
			}

			// Comparing UtcTicks picks the earlier instant whatever each value's offset is, and
			// the result is marked as UTC.
			return new DateTime(Math.Min(license.ExpirationDate.Value.UtcTicks, license.UpgradeExpirationDate.Value.UtcTicks), DateTimeKind.Utc);
		}

		public int? GetQuotaInGigabytes(AgentAmazonS3CompatibleDevice agentAmazonS3CompatibleDevice)
		{
			// The decision runs in this order. With no cloud storage account, the device's own
			// quota is used. An account without a license key gives the account quota. With a key,
			// a BackupClientLicenseQuotaInGigabytes of -1 queries the license server, while any
			// other value returns the account's QuotaInGigabytes.
			return agentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccount != null
				? agentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccount.BackupClientLicenseKey != null
					? agentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccount.BackupClientLicenseQuotaInGigabytes != -1
						? agentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccount.QuotaInGigabytes
						: GetQuotaInGigabytes(agentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccount.BackupClientLicenseKey)
					: agentAmazonS3CompatibleDevice.AmazonS3CompatibleCloudStorageAccount.QuotaInGigabytes
				: agentAmazonS3CompatibleDevice.QuotaInGigabytes;
		}
	}
}
