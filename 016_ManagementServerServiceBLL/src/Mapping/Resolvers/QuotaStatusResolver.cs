/*
 * Works out a User's quota status for either account type. It gets the quota bytes, the percentage
 * used and the near-quota threshold from CloudStorageAccountValueCalculator, then places the
 * percentage in a band. Both overloads ignore the destination and share one routine.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Service.BLL.Helpers;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	internal class QuotaStatusResolver : IValueResolver<BackupServerClient.WebApplication.Models.User, Models.CloudStorageAccount, QuotaStatus?>,
		IValueResolver<BackupServerClient.WebApplication.Models.User, Database.Model.cloud_storage_account, QuotaStatus?>
	{
		public QuotaStatus? Resolve(BackupServerClient.WebApplication.Models.User source, Models.CloudStorageAccount destination, QuotaStatus? destMember, ResolutionContext context)
		{
			return GetQuotaStatus(source);
		}

		public QuotaStatus? Resolve(BackupServerClient.WebApplication.Models.User source, Database.Model.cloud_storage_account destination, QuotaStatus? destMember, ResolutionContext context)
		{
			return GetQuotaStatus(source);
		}

		private static QuotaStatus? GetQuotaStatus(BackupServerClient.WebApplication.Models.User user)
		{
			var quotaBytes = CloudStorageAccountValueCalculator.GetQuotaBytes(user);
			// A negative quota is reported as NoQuota before any percentage is worked out.
			if (quotaBytes < 0)
			{
				return QuotaStatus.NoQuota;
			}

			var percentOfQuota = CloudStorageAccountValueCalculator.CalculatePercentOfQuota(user.UsedDiskBytes, quotaBytes);
			var nearQuotaPercent = CloudStorageAccountValueCalculator.GetNearQuotaPercent(user);

			// Exactly one band is chosen; the checks run from highest to lowest, so an earlier
			// band wins over a later one.
			QuotaStatus quotaStatus;

			// A missing percentage counts as over quota, e.g. 110 percent gives OverQuota and exactly
			// 100 gives AtQuota.
			if (!percentOfQuota.HasValue || percentOfQuota > 100)
			{
				quotaStatus = QuotaStatus.OverQuota;
			}
			else if (percentOfQuota == 100)
			{
				quotaStatus = QuotaStatus.AtQuota;
			}
			else if (percentOfQuota >= nearQuotaPercent && percentOfQuota < 100)
			{
				quotaStatus = QuotaStatus.NearQuota;
			}
			else
			{
				quotaStatus = QuotaStatus.BelowQuota;
			}

			return quotaStatus;
		}
	}
}
