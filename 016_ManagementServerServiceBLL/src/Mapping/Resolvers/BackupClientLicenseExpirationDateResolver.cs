/*
 * Fills a license expiration date when a backup server User is mapped into either account type, by
 * asking ILicenseService about the license key. The key is read from the destination, not from the
 * User. So the destination's BackupClientLicenseKey must already be set when this resolver runs.
 */
using AutoMapper;
using ManagementServer.Service.BLL.Services;
using System;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	public class BackupClientLicenseExpirationDateResolver : IValueResolver<BackupServerClient.WebApplication.Models.User, Models.CloudStorageAccount, DateTime?>,
															 IValueResolver<BackupServerClient.WebApplication.Models.User, Database.Model.cloud_storage_account, DateTime?>
	{
		private readonly ILicenseService licenseService;

		public BackupClientLicenseExpirationDateResolver(ILicenseService licenseService)
		{
			this.licenseService = licenseService;
		}

		public DateTime? Resolve(BackupServerClient.WebApplication.Models.User source, Models.CloudStorageAccount destination, DateTime? destMember, ResolutionContext context)
		{
			return GetExpirationDate(destination.BackupClientLicenseKey);
		}

		public DateTime? Resolve(BackupServerClient.WebApplication.Models.User source, Database.Model.cloud_storage_account destination, DateTime? destMember, ResolutionContext context)
		{
			return GetExpirationDate(destination.BackupClientLicenseKey);
		}

		private DateTime? GetExpirationDate(string backupClientLicenseKey)
		{
			// A null or empty key gives null without calling the license service.
			if (string.IsNullOrEmpty(backupClientLicenseKey))
			{
				return null;
			}
			return licenseService.GetExpirationDate(backupClientLicenseKey);
		}
	}
}
