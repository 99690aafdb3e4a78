/*
 * Maps an agent's Amazon S3 compatible device between the business model and the database entity,
 * in both directions, as an AutoMapper profile. Both maps rename the device id, and
 * SecretAccessKey and EncryptionKey pass through a different resolver in each direction, so a
 * round trip goes through both of them. Timestamps are truncated only on the way to the database.
 * The read side ends in AgentAmazonS3CompatibleDeviceAfterMapAction.
 */
using System;
using AutoMapper;
using ManagementServer.Database.Model.Mapping.Resolvers;
using ManagementServer.Service.BLL.Mapping.Actions;
using ManagementServer.Service.BLL.Mapping.Resolvers;
using ManagementServer.Service.BLL.Models.Agent.Devices;


namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Custom mapping rules for AgentAmazonS3CompatibleDevice
    /// </summary>
    public class AgentAmazonS3CompatibleDeviceProfile : Profile
    {
        /// <summary>
        /// Initializes custom profile
        /// </summary>
        public AgentAmazonS3CompatibleDeviceProfile()
        {
            // Business to database: AgentDeviceId becomes the entity key, and the Agent and
            // AmazonS3CompatibleCloudStorageAccount navigation properties are left as they already
            // are on the destination. The three timestamps go through DateTimeTruncatedResolver,
            // with DeviceStatusUpdated as nullable and LastModified and Created as plain DateTime.
            // The two key fields go through DecryptedStringResolver.
            CreateMap<AgentAmazonS3CompatibleDevice, Database.Model.AgentAmazonS3CompatibleDevice>()
                .ForMember(destinationMember => destinationMember.AgentAmazonS3CompatibleDeviceId,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentDeviceId))
                .ForMember(destinationMember => destinationMember.Agent,
                    memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.DeviceStatusUpdated,
                    memberOptions => memberOptions.ConvertUsing<DateTimeTruncatedResolver, DateTime?>(
                        sourceMember => sourceMember.DeviceStatusUpdated))
                .ForMember(destinationMember => destinationMember.LastModified,
                    memberOptions => memberOptions.ConvertUsing<DateTimeTruncatedResolver, DateTime>(
                        sourceMember => sourceMember.LastModified))
                .ForMember(destinationMember => destinationMember.Created,
                    memberOptions => memberOptions.ConvertUsing<DateTimeTruncatedResolver, DateTime>(
                        sourceMember => sourceMember.Created))
                .ForMember(destinationMember => destinationMember.SecretAccessKey,
                    memberOptions => memberOptions.ConvertUsing(new DecryptedStringResolver(),
                        sourceMember => sourceMember.SecretAccessKey))
                .ForMember(destinationMember => destinationMember.EncryptionKey,
                    memberOptions => memberOptions.ConvertUsing(new DecryptedStringResolver(),
                        sourceMember => sourceMember.EncryptionKey))
                .ForMember(destinationMember => destinationMember.AmazonS3CompatibleCloudStorageAccount,
                    memberOptions => memberOptions.Ignore());

            // Database to business: the entity key fills AgentDeviceId, and IsDeleted is always
            // false on the result, whatever the entity holds. The two key fields go through
            // EncryptedStringResolver, and the after-map action runs last on the filled object.
            CreateMap<Database.Model.AgentAmazonS3CompatibleDevice, AgentAmazonS3CompatibleDevice>()
                .ForMember(destinationMember => destinationMember.AgentDeviceId,
                    memberOptions => memberOptions.MapFrom(sourceMember =>
                        sourceMember.AgentAmazonS3CompatibleDeviceId))
                .ForMember(destinationMember => destinationMember.IsDeleted,
                    memberOptions => memberOptions.MapFrom(sourceMember => false))
                .ForMember(destinationMember => destinationMember.SecretAccessKey,
                    memberOptions => memberOptions.ConvertUsing(new EncryptedStringResolver(),
                        sourceMember => sourceMember.SecretAccessKey))
                .ForMember(destinationMember => destinationMember.EncryptionKey,
                    memberOptions => memberOptions.ConvertUsing(new EncryptedStringResolver(),
                        sourceMember => sourceMember.EncryptionKey))
                .AfterMap<AgentAmazonS3CompatibleDeviceAfterMapAction>();
        }
    }
}
