/*
 * Sets the quota in bytes for either account type from
 * CloudStorageAccountValueCalculator.GetQuotaBytes. QuotaStatusResolver makes the same call, so
 * the mapped quota and the computed quota status come from one calculation. Neither overload reads
 * the destination.
 */
using AutoMapper;
using ManagementServer.Service.BLL.Helpers;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	internal class QuotaBytesResolver : IValueResolver<BackupServerClient.WebApplication.Models.User, Models.CloudStorageAccount, long?>,
		IValueResolver<BackupServerClient.WebApplication.Models.User, Database.Model.cloud_storage_account, long?>
	{
		public long? Resolve(BackupServerClient.WebApplication.Models.User source, Models.CloudStorageAccount destination, long? destMember, ResolutionContext context)
		{
			return CloudStorageAccountValueCalculator.GetQuotaBytes(source);
		}

		public long? Resolve(BackupServerClient.WebApplication.Models.User source, Database.Model.cloud_storage_account destination, long? destMember, ResolutionContext context)
		{
			return CloudStorageAccountValueCalculator.GetQuotaBytes(source);
		}
	}
}
