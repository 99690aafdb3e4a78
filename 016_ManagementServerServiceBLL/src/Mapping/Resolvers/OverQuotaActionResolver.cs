/*
 * Maps the User's OverQuotaAction text onto CloudStorageAccount through QuotaActionResolverHelper,
 * which throws on unrecognised text instead of returning null.
 */
using AutoMapper;
using ManagementServer.Common;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	internal class OverQuotaActionResolver : IValueResolver<BackupServerClient.WebApplication.Models.User, Models.CloudStorageAccount, QuotaAction?>
	{
		public QuotaAction? Resolve(BackupServerClient.WebApplication.Models.User source, Models.CloudStorageAccount destination, QuotaAction? destMember, ResolutionContext context)
		{
			return QuotaActionResolverHelper.Resolve(source.OverQuotaAction);
		}
	}
}
