/*
 * Converts the User's QuotaSetting text into the QuotaSetting enum for both the
 * CloudStorageAccount model and the cloud_storage_account entity. Both overloads ignore the
 * destination.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.BackupServerClient.WebApplication.Models;
using System;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	using User = ManagementServer.BackupServerClient.WebApplication.Models.User;

	internal class QuotaSettingResolver : IValueResolver<User, Models.CloudStorageAccount, QuotaSetting?>,
		IValueResolver<User, Database.Model.cloud_storage_account, QuotaSetting?>
	{
		public QuotaSetting? Resolve(User source, Models.CloudStorageAccount destination, QuotaSetting? destMember, ResolutionContext context)
		{
			return GetQuotaSetting(source.QuotaSetting);
		}

		public QuotaSetting? Resolve(User source, Database.Model.cloud_storage_account destination, QuotaSetting? destMember, ResolutionContext context)
		{
			return GetQuotaSetting(source.QuotaSetting);
		}

		/// <summary>
		/// "NO-QUOTA", "GROUP-OPT" and "CUSTOM-OPT" map to NoQuota, Group and Custom. Other text,
		/// null included, throws NotImplementedException, so null is never returned.
		/// </summary>
		private static QuotaSetting? GetQuotaSetting(string quotaSetting)
		{
			switch (quotaSetting)
			{
				case "NO-QUOTA":
					return QuotaSetting.NoQuota;

				case "GROUP-OPT":
					return QuotaSetting.Group;

				case "CUSTOM-OPT":
					return QuotaSetting.Custom;

				default:
					throw new NotImplementedException(quotaSetting);
			}
		}
	}
}
