/*
 * Converts the User's LicenseStatus text into the LicenseStatus enum when mapping into
 * CloudStorageAccount or cloud_storage_account. Both overloads ignore the destination.
 */
using AutoMapper;
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	internal class LicenseStatusResolver : IValueResolver<BackupServerClient.WebApplication.Models.User, Models.CloudStorageAccount, LicenseStatus?>,
		IValueResolver<BackupServerClient.WebApplication.Models.User, Database.Model.cloud_storage_account, LicenseStatus?>
	{
		public LicenseStatus? Resolve(BackupServerClient.WebApplication.Models.User source, Models.CloudStorageAccount destination, LicenseStatus? destMember, ResolutionContext context)
		{
			return GetLicenseStatus(source.LicenseStatus);
		}

		public LicenseStatus? Resolve(BackupServerClient.WebApplication.Models.User source, Database.Model.cloud_storage_account destination, LicenseStatus? destMember, ResolutionContext context)
		{
			return GetLicenseStatus(source.LicenseStatus);
		}

		/// <summary>
		/// Only "NORM" (Normal) and "EVAL" (Evaluation) are accepted, with exact case. Anything
		/// else, null included, throws NotImplementedException carrying the text, so null is never
		/// returned.
		/// </summary>
		private static LicenseStatus? GetLicenseStatus(string licenseStatus)
		{
			switch (licenseStatus)
			{
				case "NORM":
					return LicenseStatus.Normal;

				case "EVAL":
					return LicenseStatus.Evaluation;

				default:
					throw new NotImplementedException(licenseStatus);
			}
		}
	}
}
