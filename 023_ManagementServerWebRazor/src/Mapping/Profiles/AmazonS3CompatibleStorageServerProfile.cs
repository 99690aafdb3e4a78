/*
 * Registers two AutoMapper maps: the storage server map is validated against source members, while
 * the cloud storage account grid map uses the default destination-member validation.
 */
using AutoMapper;

using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Models.StorageServers;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class AmazonS3CompatibleStorageServerProfile : Profile
    {
        public AmazonS3CompatibleStorageServerProfile()
        {
            CreateMap<AmazonS3CompatibleStorageServer, AmazonS3CompatibleStorageServerViewModel>(MemberList.Source);
            CreateMap<AmazonS3CompatibleCloudStorageAccount, AmazonS3CompatibleCloudStorageAccountGridModel>();
        }
    }
}
