using AutoMapper;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Models.StorageServers;
using System;

using StorageServerViewModel = ManagementServer.Web.Razor.Models.StorageServers.StorageServerViewModel;
namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class StorageServerProfile : Profile
    {
        public StorageServerProfile()
        {
            // Every source that is not an Amazon S3 compatible server is treated as a ObnoLor
            // server, so a new StorageServer subtype would be labelled ObnoLor and its Url mapping
            // would fail on the cast.
            CreateMap<StorageServer, StorageServerViewModel>(MemberList.Destination)
                .ForMember(destinationMember => destinationMember.DisplayType,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember is AmazonS3CompatibleStorageServer ? "Amazon S3 Compatible Storage Server" : "ObnoLor Storage Server"))
                .ForMember(destinationMember => destinationMember.Name,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember is AmazonS3CompatibleStorageServer ? (sourceMember as AmazonS3CompatibleStorageServer).Name : String.Empty))
                .ForMember(destinationMember => destinationMember.Url,
                           memberOptions => memberOptions.MapFrom(sourceMember => sourceMember is AmazonS3CompatibleStorageServer ? (sourceMember as AmazonS3CompatibleStorageServer).Url : (sourceMember as ObnoLorStorageServer).Url));
        }
    }
}
