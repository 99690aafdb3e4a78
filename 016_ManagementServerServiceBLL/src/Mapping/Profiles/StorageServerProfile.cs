/*
 * AutoMapper maps storage_server entities and AmazonS3CompatibleStorageServer objects into the
 * common StorageServer model, and records which kind of source each one came from.
 */
using ManagementServer.Database.Model;
using System;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Service.BLL.Models.StorageServers;

    public class StorageServerProfile : Profile
    {
        public StorageServerProfile()
        {
            // Type stores the source type named in the map, not the runtime type of the instance.
            CreateMap<storage_server, StorageServer>()
                .ForMember(destinationMember => destinationMember.Type, memberOptions => memberOptions.MapFrom(sourceMember => typeof(storage_server)));

            // The Amazon server's own id becomes StorageServerId, and Type records
            // AmazonS3CompatibleStorageServer.
            CreateMap<AmazonS3CompatibleStorageServer, StorageServer>()
                .ForMember(destinationMember => destinationMember.Type, memberOptions => memberOptions.MapFrom(sourceMember => typeof(AmazonS3CompatibleStorageServer)))
                .ForMember(destinationMember => destinationMember.StorageServerId, memberOptions => memberOptions.MapFrom(sourceMember => ((AmazonS3CompatibleStorageServer)sourceMember).AmazonS3CompatibleStorageServerId));
        }
    }
}
