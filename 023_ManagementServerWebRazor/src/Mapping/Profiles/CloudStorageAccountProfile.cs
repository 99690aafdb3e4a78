/*
 * Builds view models for cloud storage accounts. Both account-specific maps pull in the
 * configuration of the base CloudStorageAccount map through IncludeBase, then add a fixed
 * DisplayType label that matches the labels in the OData type map. All three maps validate against
 * destination members, so an unmapped view-model member is reported when the configuration is
 * validated.
 */
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Models.CloudStorageAccounts;
using AutoMapper;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class CloudStorageAccountProfile : Profile
    {
        /// <summary>
        /// The Amazon S3 compatible map targets the base view model itself, while the ObnoLor map
        /// targets its own subclass.
        /// </summary>
        public CloudStorageAccountProfile()
        {
            // Map AmazonS3CompatibleCloudStorageAccount -> CloudStorageAccountViewModel
            CreateMap<AmazonS3CompatibleCloudStorageAccount, CloudStorageAccountViewModel>(MemberList.Destination)
                .IncludeBase<CloudStorageAccount, CloudStorageAccountViewModel>()
                .ForMember(destinationMember => destinationMember.DisplayType,
                    memberOptions => memberOptions.MapFrom(sourceMember => "Amazon S3 Compatible Cloud Storage Account"));

            // Map ObnoLorCloudStorageAccount -> ObnoLorCloudStorageAccountViewModel
            CreateMap<ObnoLorCloudStorageAccount, ObnoLorCloudStorageAccountViewModel>(MemberList.Destination)
                .IncludeBase<CloudStorageAccount, CloudStorageAccountViewModel>()
                .ForMember(destinationMember => destinationMember.DisplayType,
                    memberOptions => memberOptions.MapFrom(sourceMember => "ObnoLor Cloud Storage Account"));

            // Map CloudStorageAccount -> CloudStorageAccountViewModel
            CreateMap<CloudStorageAccount, CloudStorageAccountViewModel>(MemberList.Destination);
        }
    }
}
