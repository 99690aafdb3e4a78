/*
 * Turns the backup server User's AccountStatus text into the AccountStatus enum for AutoMapper. It
 * serves both the CloudStorageAccount model and the cloud_storage_account database entity. Both
 * Resolve overloads ignore the destination and share one lookup.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.BackupServerClient.WebApplication.Models;
using System;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	using User = ManagementServer.BackupServerClient.WebApplication.Models.User;

	internal class AccountStatusResolver : IValueResolver<User, Models.CloudStorageAccount, AccountStatus?>,
		IValueResolver<User, Database.Model.cloud_storage_account, AccountStatus?>
	{
		public AccountStatus? Resolve(User source, Models.CloudStorageAccount destination, AccountStatus? destMember, ResolutionContext context)
		{
			return GetAccountStatus(source.AccountStatus);
		}

		public AccountStatus? Resolve(User source, Database.Model.cloud_storage_account destination, AccountStatus? destMember, ResolutionContext context)
		{
			return GetAccountStatus(source.AccountStatus);
		}

		/// <summary>
		/// Matching is exact and case-sensitive. Null, "active" or any other unknown text throws
		/// NotImplementedException with that text as the message, so null is never returned.
		/// </summary>
		private static AccountStatus? GetAccountStatus(string accountStatus)
		{
			switch (accountStatus)
			{
				case "ACTIVE":
					return AccountStatus.Active;

				case "DELETED":
					return AccountStatus.Deleted;

				case "PENDING":
					return AccountStatus.Pending;

				default:
					throw new NotImplementedException(accountStatus);
			}
		}
	}
}
