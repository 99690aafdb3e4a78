/*
 * Declares AutoMapper maps between web storage server models, create requests and database
 * entities, for both ObnoLor servers and Amazon S3 compatible servers. ObnoLor create requests and
 * storage_server rows use different names and opposite-sense flags. Those members are renamed and
 * negated on the way in and negated back on the way out. Secret access keys on S3 compatible
 * servers pass through a value converter before reaching the entity.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Mapping.Resolvers;
using ManagementServer.Web.Common.Models.StorageServers;
using AmazonS3CompatibleStorageServerEntity = ManagementServer.Database.Model.AmazonS3CompatibleStorageServer;
using AmazonS3CompatibleStorageServerModel = ManagementServer.Web.Common.Models.StorageServers.AmazonS3CompatibleStorageServer;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class StorageServerProfile : Profile
    {
        public StorageServerProfile()
        {
            //Service members inherit Storage Member, AutoMapper cannot handle base class polymorphism.

            CreateMap<ObnoLorStorageServer, storage_server>();

            // Both S3 compatible maps feed the source SecretAccessKey through
            // DecryptedStringResolver; every other member is copied by name.
            CreateMap<CreateAmazonS3CompatibleStorageServerRequest, AmazonS3CompatibleStorageServerEntity>()
                .ForMember(destinationMember => destinationMember.SecretAccessKey, memberOptions => memberOptions.ConvertUsing<DecryptedStringResolver, string>(sourceMember => sourceMember.SecretAccessKey));

            CreateMap<AmazonS3CompatibleStorageServerModel, AmazonS3CompatibleStorageServerEntity>()
                .ForMember(destinationMember => destinationMember.SecretAccessKey, memberOptions => memberOptions.ConvertUsing<DecryptedStringResolver, string>(sourceMember => sourceMember.SecretAccessKey));

            // The request's RestoreWindow values go into the entity's Previous-prefixed members,
            // and both booleans are inverted. A request with RestrictDataToPrimaryStorage true
            // gives MultipleStorageEnabled false, and DataCanBeRestoredUsingMasterDecryptionKey
            // true gives MasterKeyAccess false.
            CreateMap<CreateObnoLorStorageServerRequest, storage_server>()
                .ForMember(destinationMember => destinationMember.PreviousRestoreWindowLength, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RestoreWindowLength))
                .ForMember(destinationMember => destinationMember.PreviousRestoreWindowType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RestoreWindowType))
                .ForMember(destinationMember => destinationMember.NumberOfComputers, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MaximumNumberOfComputers))
                .ForMember(destinationMember => destinationMember.MultipleStorageEnabled, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.RestrictDataToPrimaryStorage))
                .ForMember(destinationMember => destinationMember.MasterKeyAccess, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.DataCanBeRestoredUsingMasterDecryptionKey));

            // Undoes the renames and negations of the create map, so a stored
            // MultipleStorageEnabled true reads back as RestrictDataToPrimaryStorage false.
            // CloudStorageAccounts is ignored and keeps the model's default.
            CreateMap<storage_server, ObnoLorStorageServer>()
                .ForMember(destinationMember => destinationMember.RestoreWindowLength, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.PreviousRestoreWindowLength))
                .ForMember(destinationMember => destinationMember.RestoreWindowType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.PreviousRestoreWindowType))
                .ForMember(destinationMember => destinationMember.MaximumNumberOfComputers, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.NumberOfComputers))
                .ForMember(destinationMember => destinationMember.RestrictDataToPrimaryStorage, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.MultipleStorageEnabled))
                .ForMember(destinationMember => destinationMember.DataCanBeRestoredUsingMasterDecryptionKey, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.MasterKeyAccess))
                .ForMember(destinationMember => destinationMember.CloudStorageAccounts, memberOptions => memberOptions.Ignore());
        }
    }
}
