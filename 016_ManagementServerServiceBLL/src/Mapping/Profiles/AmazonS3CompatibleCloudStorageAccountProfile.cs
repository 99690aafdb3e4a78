/*
 * Copies cloud storage accounts between the database entity and the business model by matching
 * names. It also derives an agent Amazon S3-compatible device from a business account.
 */
using AutoMapper;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    public class AmazonS3CompatibleCloudStorageAccountProfile : Profile
    {
        public AmazonS3CompatibleCloudStorageAccountProfile()
        {
            CreateMap<AmazonS3CompatibleCloudStorageAccount, Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount>();

            CreateMap<Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount, AmazonS3CompatibleCloudStorageAccount>();

            // The device never receives the account's license key. Its quota depends on that key:
            // with a null or empty key, QuotaInGigabytes is used, so 100 stays 100. With any key
            // set, BackupClientLicenseQuotaInGigabytes replaces it, for example 50.
            CreateMap<Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount, Models.Agent.Devices.AgentAmazonS3CompatibleDevice>()
                .ForMember(destinationMember => destinationMember.BackupClientLicenseKey, memberOptions => memberOptions.MapFrom(sourceMember => (string)null))
                .ForMember(destinationMember => destinationMember.QuotaInGigabytes, memberOptions => memberOptions.MapFrom(sourceMember => string.IsNullOrEmpty(sourceMember.BackupClientLicenseKey) ? sourceMember.QuotaInGigabytes : sourceMember.BackupClientLicenseQuotaInGigabytes));
        }
    }
}
