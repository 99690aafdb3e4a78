/*
 * Registers the AutoMapper maps for S3-compatible cloud storage accounts, which run in two steps:
 * database entity to service model, then service model to view model. The entity map renames the
 * columns whose names differ from the model's and derives Encrypted from whether an encryption key
 * is present. It hands the quota and expiration figures to resolver classes. A post-mapping action
 * runs after all members are set, so it sees the finished model.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Web.Common.Mapping.Resolvers;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.StorageServers;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class AmazonS3CompatibleCloudStorageAccountProfile : Profile
    {
        public AmazonS3CompatibleCloudStorageAccountProfile()
        {
            // No member options are given, so each view-model member is filled only by
            // AutoMapper's name matching against the service model.
            CreateMap<AmazonS3CompatibleCloudStorageAccount, AmazonS3CompatibleCloudStorageAccountViewModel>();

            // Entity column names such as AmazonS3CompatibleCloudStorageAccountId or
            // UsedSpaceInBytes do not match the model's names, so each is mapped explicitly.
            // Encrypted is true only when EncryptionKey is neither null nor empty. The quota and
            // expiration members come from resolver types, which receive the whole source entity.
            CreateMap<Database.Model.AmazonS3CompatibleCloudStorageAccount, AmazonS3CompatibleCloudStorageAccount>()
                .ForMember(destination => destination.Encrypted, memberOptions => memberOptions.MapFrom(sourceMember => !string.IsNullOrEmpty(sourceMember.EncryptionKey)))
                .ForMember(destinationMember => destinationMember.CloudStorageAccountId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AmazonS3CompatibleCloudStorageAccountId))
                .ForMember(destinationMember => destinationMember.StorageServerId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AmazonS3CompatibleStorageServerId))
                .ForMember(destinationMember => destinationMember.ExpirationDate, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupClientLicenseExpirationDate))
                .ForMember(destinationMember => destinationMember.QuotaInGigabytes, memberOptions => memberOptions.MapFrom<QuotaInGigabytesResolver>())
                .ForMember(destinationMember => destinationMember.DaysUntilExpiration, memberOptions => memberOptions.MapFrom<DaysUntilExpirationResolver>())
                .ForMember(destinationMember => destinationMember.QuotaBytes, memberOptions => memberOptions.MapFrom<QuotaBytesResolver>())
                .ForMember(destinationMember => destinationMember.QuotaPercent, memberOptions => memberOptions.MapFrom<QuotaPercentResolver>())
                .ForMember(destinationMember => destinationMember.QuotaStatus, memberOptions => memberOptions.MapFrom<QuotaStatusResolver>())
                .ForMember(destinationMember => destinationMember.StorageServer, memberOptions =>
                    {
                        // Maps the navigation property for the related storage server onto the
                        // model's StorageServer member.
                        memberOptions.MapFrom(sourceMember => sourceMember.AmazonS3CompatibleStorageServer);

                        // In queryable projections (ProjectTo), StorageServer is filled only when
                        // the caller names it among the members to expand; otherwise the related
                        // server is left out of the query.
                        memberOptions.ExplicitExpansion();
                    })
                .ForMember(destinationMember => destinationMember.UsedBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytes))
                .ForMember(destinationMember => destinationMember.UsedBytesLastCalculationStarted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytesLastCalculationStarted))
                .ForMember(destinationMember => destinationMember.UsedBytesLastCalculationCompleted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytesLastCalculationCompleted))
                .ForMember(destinationMember => destinationMember.UsedBytesCalculationRestarted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytesCalculationRestarted))
                .AfterMap<Actions.AmazonS3CompatibleCloudStorageAccountAfterMapAction>();
        }
    }
}
