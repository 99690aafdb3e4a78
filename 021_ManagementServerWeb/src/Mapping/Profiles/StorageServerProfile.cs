/*
 * Configures AutoMapper conversions between the storage server database entities and the web view
 * models, and among the storage types themselves. The constructor registers every map: the create,
 * edit and delete forms against the storage_server entity, the ObnoLorStorageServer entity to the
 * base server view model, and the database S3-compatible server to the web model. The
 * S3-compatible map converts the secret key through EncryptedStringResolver, renames the ID,
 * account and used-space fields, and finishes with an after-map action.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Mapping.Resolvers;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Mapping.Actions;

namespace ManagementServer.Web.Mapping.Profiles
{
    /// <summary>
    /// AutoMapper reads the maps declared here only when this profile is added to a mapper
    /// configuration.
    /// </summary>
    public class StorageServerProfile : Profile
    {
        /// <summary>
        /// Members not named in a ForMember call are matched by name, so renaming a property on
        /// either side silently changes what gets copied.
        /// </summary>
        public StorageServerProfile()
        {
            // Creating a server stores the inverse of RestrictBackupsToPrimaryStorage as
            // MultipleStorageEnabled, and the edit map below inverts it back, so both maps must change
            // together. A null TermsAndConditions is stored as an empty string. The Previous
            // restore window fields take the form's RestoreWindow values; the quota and status
            // fields are stored as chosen (the accounts created on the server take them).
            CreateMap<CreateStorageServerViewModel, storage_server>()
                .ForMember(destinationMember => destinationMember.PreviousRestoreWindowLength, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RestoreWindowLength))
                .ForMember(destinationMember => destinationMember.PreviousRestoreWindowType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RestoreWindowType))
                .ForMember(destinationMember => destinationMember.MultipleStorageEnabled, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.RestrictBackupsToPrimaryStorage))
                .ForMember(destinationMember => destinationMember.TermsAndConditions, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.TermsAndConditions ?? string.Empty));

            // The edit form reads the restore window from the Previous fields and shows
            // RestrictBackupsToPrimaryStorage as the inverse of MultipleStorageEnabled, mirroring the
            // create map.
            CreateMap<storage_server, EditStorageServerViewModel>()
                .ForMember(destinationMember => destinationMember.RestoreWindowLength, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.PreviousRestoreWindowLength))
                .ForMember(destinationMember => destinationMember.RestoreWindowType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.PreviousRestoreWindowType))
                .ForMember(destinationMember => destinationMember.RestrictBackupsToPrimaryStorage, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.MultipleStorageEnabled));
            // The delete view model has no custom rules and is filled purely by matching member
            // names.
            CreateMap<storage_server, DeleteStorageServerViewModel>();

            // Specific
            CreateMap<ObnoLorStorageServer, BaseStorageServerViewModel>()
                .ForMember(destinationMember => destinationMember.Url, memberOptions => memberOptions.MapFrom(sourceMember => new System.Uri(sourceMember.Url)));

            // As<> redirects any request for the base StorageServer type to the concrete web
            // AmazonS3CompatibleStorageServer map below. Callers asking for StorageServer
            // therefore get the derived model, with its converted key and its accounts. This
            // depends on the map below existing and on its destination deriving from
            // StorageServer.
            CreateMap<ManagementServer.Database.Model.AmazonS3CompatibleStorageServer, StorageServer>()
                .As<ManagementServer.Web.Common.Models.StorageServers.AmazonS3CompatibleStorageServer>();

            // Timeout is ignored, so it keeps the web model's default value. The ID and accounts
            // come from the S3-specific members, and each UsedSpaceInBytes field feeds the
            // matching UsedBytes field. The accounts are converted by whatever maps exist for
            // their element types. The AfterMap action runs after all member mapping, so it sees
            // these values already set.
            CreateMap<ManagementServer.Database.Model.AmazonS3CompatibleStorageServer, ManagementServer.Web.Common.Models.StorageServers.AmazonS3CompatibleStorageServer>()
                .ForMember(destinationMember => destinationMember.SecretAccessKey, memberOptions => memberOptions.ConvertUsing(new EncryptedStringResolver(), sourceMember => sourceMember.SecretAccessKey))
                .ForMember(destinationMember => destinationMember.StorageServerId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AmazonS3CompatibleStorageServerId))
                .ForMember(destinationMember => destinationMember.CloudStorageAccounts, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AmazonS3CompatibleCloudStorageAccounts))
                .ForMember(destinationMember => destinationMember.Timeout, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.UsedBytes, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytes))
                .ForMember(destinationMember => destinationMember.UsedBytesLastCalculationStarted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytesLastCalculationStarted))
                .ForMember(destinationMember => destinationMember.UsedBytesLastCalculationCompleted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytesLastCalculationCompleted))
                .ForMember(destinationMember => destinationMember.UsedBytesCalculationRestarted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UsedSpaceInBytesCalculationRestarted))
                .AfterMap<AmazonS3CompatibleStorageServerAfterMapAction>();
        }
    }
}
