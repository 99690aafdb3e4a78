/*
 * Configures AutoMapper maps that turn agent device objects into the web Device model and its
 * per-storage subclasses, plus one reverse map for S3-compatible devices. A single base map holds
 * the member renames, and each subclass map pulls them in through IncludeBase, so a rename changed
 * there reaches every device type. The reverse map writes a web AmazonS3CompatibleDevice into the
 * database AgentAmazonS3CompatibleDevice, running both key fields through DecryptedStringResolver.
 * That map ignores the id, IsDeleted, status, LastModified and Agent members, so a caller mapping
 * onto an existing entity keeps those values rather than overwriting them.
 */
using System;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Mapping.Resolvers;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using NetworkDevice = ManagementServer.Web.Common.Models.Agents.Devices.Network.NetworkDevice;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Maps <see cref="AgentDevice"/> business logic objects to <see cref="Models.Device"/> and sub-sequent classes.
    /// </summary>
    public class DeviceProfile : Profile
    {
        /// <summary>
        /// The source member names differ from the web model, so Status, StatusType, StatusUpdated
        /// and LastUpdated are named explicitly; DisplayType is ignored and has no source, and
        /// every other member maps by matching name.
        /// </summary>
        public DeviceProfile()
        {
            // Model to business logic object
            CreateMap<AgentDevice, Models.Device>()
                .ForMember(destination => destination.DisplayType,
                    memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Status,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatus))
                .ForMember(destinationMember => destinationMember.StatusType,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusType))
                .ForMember(destinationMember => destinationMember.StatusUpdated,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusUpdated))
                .ForMember(destinationMember => destinationMember.LastUpdated,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastModified));
            
            // IncludeBase makes this and the following subclass maps inherit the renames and the
            // DisplayType ignore from the base map; only members whose names differ and that exist
            // only on the subclass would need their own ForMember.
            CreateMap<AgentAmazonS3Device, AmazonS3Device>()
                .IncludeBase<AgentDevice, Models.Device>();

            CreateMap<AgentFtpDevice, FtpDevice>()
                .IncludeBase<AgentDevice, Models.Device>();

            CreateMap<AgentNetworkDevice, NetworkDevice>()
                .IncludeBase<AgentDevice, Models.Device>();

            CreateMap<AgentSystemDevice, SystemDevice>()
                .IncludeBase<AgentDevice, Models.Device>();

            CreateMap<AgentXspDevice, CloudDevice>()
                .IncludeBase<AgentDevice, Models.Device>();

            // The source here is the service-layer AgentAmazonS3CompatibleDevice, not the database
            // type of the same name used in the reverse map below. Encrypted and Quota become
            // flags: an EncryptionKey of null or "" gives false and any other string gives true,
            // and a QuotaInGigabytes of null gives false while 50 gives true, so the quota size
            // itself is not carried over.
            CreateMap<Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice, AmazonS3CompatibleDevice>()
                .IncludeBase<AgentDevice, Models.Device>()
                .ForMember(destinationMember => destinationMember.Encrypted,
                    memberOptions => memberOptions.MapFrom(sourceMember => !String.IsNullOrEmpty(sourceMember.EncryptionKey)))
                .ForMember(destination => destination.Quota,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaInGigabytes.HasValue));

            // Business logic object to model
            CreateMap<AmazonS3CompatibleDevice, Database.Model.AgentAmazonS3CompatibleDevice>()
                .ForMember(destinationMember => destinationMember.SecretAccessKey,
                    memberOptions => memberOptions.ConvertUsing(
                        new DecryptedStringResolver(),
                        sourceMember => sourceMember.SecretAccessKey))
                .ForMember(destinationMember => destinationMember.EncryptionKey,
                    memberOptions => memberOptions.ConvertUsing(
                        new DecryptedStringResolver(),
                        sourceMember => sourceMember.EncryptionKey))
                .Ignore(destinationMember => destinationMember.AgentAmazonS3CompatibleDeviceId,
                    destinationMember => destinationMember.IsDeleted,
                    destinationMember => destinationMember.DeviceStatus,
                    destinationMember => destinationMember.DeviceStatusType,
                    destinationMember => destinationMember.DeviceStatusUpdated,
                    destinationMember => destinationMember.LastModified,
                    destinationMember => destinationMember.Agent);
        }
    }
}
