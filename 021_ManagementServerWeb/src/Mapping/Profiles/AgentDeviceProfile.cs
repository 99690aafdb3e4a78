/*
 * Registers AutoMapper maps for agent storage devices, for three purposes: turning web create
 * requests into business-layer device objects, building business-layer S3-compatible devices from
 * cloud storage accounts, and projecting database device rows into web response models. The
 * general create request is dispatched on its runtime type to one of the specific request maps.
 * Every database-to-web map reuses the shared AgentDeviceBase-to-Device map for status and
 * timestamp fields. Secret-bearing fields such as keys and passwords pass through
 * EncryptedStringResolver rather than being copied directly.
 */
using System;

using AutoMapper;

using ManagementServer.Database.Model.Mapping.Resolvers;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Mapping.Actions;

using AgentDevice =
  ManagementServer.Service.BLL.AgentDevice;

using CreateDeviceRequest =
  ManagementServer.Web.Common.Models.Agents.Devices.CreateDeviceRequest;

using AgentAmazonS3CompatibleDevice =
  ManagementServer.Database.Model.AgentAmazonS3CompatibleDevice;

using BLLAgentAmazonS3CompatibleDevice =
  ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice;

using CreateAmazonS3CompatibleDeviceRequest =
  ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible.CreateAmazonS3CompatibleDeviceRequest;

using CreateAmazonS3CompatibleDeviceFromCloudStorageAccount =
  ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible.CreateAmazonS3CompatibleDeviceFromCloudStorageAccount;

using WebAmazonS3CompatibleDevice =
  ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible.AmazonS3CompatibleDevice;

using CreateLocalDeviceRequest =
  ManagementServer.Web.Common.Models.Agents.Devices.Local.CreateLocalDeviceRequest;

using AgentLocalDevice =
  ManagementServer.Database.Model.AgentLocalDevice;

using BLLAgentLocalDevice =
  ManagementServer.Service.BLL.Models.Agent.Devices.AgentLocalDevice;

using LocalDevice =
  ManagementServer.Web.Common.Models.Agents.Devices.Local.LocalDevice;


using AmazonS3Device =
  ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3.AmazonS3Device;

using agent_ftp_devices =
  ManagementServer.Database.Model.agent_ftp_devices;

using agent_network_devices =
  ManagementServer.Database.Model.agent_network_devices;

using agent_xsp_devices =
  ManagementServer.Database.Model.agent_xsp_devices;

using agent_amazons3_devices =
  ManagementServer.Database.Model.agent_amazons3_devices;

using AmazonS3CompatibleCloudStorageAccount =
  ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount;

using agent_system_devices =
  ManagementServer.Database.Model.agent_system_devices;

using AgentDeviceBase =
  ManagementServer.Database.Model.AgentDeviceBase;

namespace ManagementServer.Web.Mapping.Profiles
{
  /// <summary>
  /// AutoMapper discovers this profile and runs its constructor once to register the maps, so all
  /// configuration lives in the constructor.
  /// </summary>
  public class AgentDeviceProfile : Profile
  {
    public AgentDeviceProfile()
    {
      // Maps the base request type by delegating to a type-specific map through context.Mapper, so
      // callers can map a CreateDeviceRequest without knowing which concrete request they hold.
      CreateMap<CreateDeviceRequest, AgentDevice>()
        .ConstructUsing((source, context) =>
        {
          // The comparison uses the exact runtime type, so a subclass of either request type does
          // not match either branch and falls through to the exception.
          var sourceType = source.GetType();

          if (sourceType == typeof(CreateAmazonS3CompatibleDeviceRequest))
          {
            return context.Mapper.Map<CreateAmazonS3CompatibleDeviceRequest, BLLAgentAmazonS3CompatibleDevice>(source as CreateAmazonS3CompatibleDeviceRequest);
          }

          if (sourceType == typeof(CreateLocalDeviceRequest))
          {
            return context.Mapper.Map<CreateLocalDeviceRequest, BLLAgentLocalDevice>(source as CreateLocalDeviceRequest);
          }

          // Any other request type, for example a create request for a device kind with no branch
          // here, fails with the type name as the message.
          throw new NotSupportedException($"{sourceType}");
        });

      // Devices created through these request maps are always marked Managed, whatever the request
      // carries.
      CreateMap<CreateLocalDeviceRequest, BLLAgentLocalDevice>()
        .ForMember(destination => destination.Managed, memberOptions => memberOptions.MapFrom(source => true));

      CreateMap<CreateAmazonS3CompatibleDeviceRequest, BLLAgentAmazonS3CompatibleDevice>()
        .ForMember(destination => destination.Managed, memberOptions => memberOptions.MapFrom(source => true));

      // MemberList.Source makes configuration validation check that every source member is mapped,
      // instead of every destination member.
      CreateMap<CreateAmazonS3CompatibleDeviceFromCloudStorageAccount, BLLAgentAmazonS3CompatibleDevice>(MemberList.Source)
        .ForMember(destination => destination.Managed, memberOptions => memberOptions.MapFrom(source => true));

      // Flattens the account and its linked AmazonS3CompatibleStorageServer into one device:
      // connection details come from the server and the encryption key from the account. The
      // license key and quota are ignored here, so this map leaves them unset. The mapping
      // dereferences AmazonS3CompatibleStorageServer without a null check.
      CreateMap<AmazonS3CompatibleCloudStorageAccount, BLLAgentAmazonS3CompatibleDevice>(MemberList.Source)
        .ForMember(destination => destination.URL, memberOptions => memberOptions.MapFrom(source => source.AmazonS3CompatibleStorageServer.Url))
        .ForMember(destination => destination.AccessKeyId, memberOptions => memberOptions.MapFrom(source => source.AmazonS3CompatibleStorageServer.AccessKeyId))
        .ForMember(destination => destination.SecretAccessKey, memberOptions => memberOptions.ConvertUsing(new EncryptedStringResolver(), source => source.AmazonS3CompatibleStorageServer.SecretAccessKey))
        .ForMember(destination => destination.BucketName, memberOptions => memberOptions.MapFrom(source => source.AmazonS3CompatibleStorageServer.BucketName))
        .ForMember(destination => destination.EncryptionKey, memberOptions => memberOptions.ConvertUsing(new EncryptedStringResolver(), source => source.EncryptionKey))
        .ForMember(destination => destination.BackupClientLicenseKey, memberOptions => memberOptions.Ignore())
        .ForMember(destination => destination.QuotaInGigabytes, memberOptions => memberOptions.Ignore());

      // Shared base map that the device maps below pull in through IncludeBase. It renames the
      // status and modification fields, for example DeviceStatusUpdated to StatusUpdated and
      // LastModified to LastUpdated.
      CreateMap<AgentDeviceBase, Device>()
        .ForMember(destination => destination.Status, memberOptions => memberOptions.MapFrom(source => source.DeviceStatus))
        .ForMember(destination => destination.StatusType, memberOptions => memberOptions.MapFrom(source => source.DeviceStatusType))
        .ForMember(destination => destination.StatusUpdated, memberOptions => memberOptions.MapFrom(source => source.DeviceStatusUpdated))
        .ForMember(destination => destination.LastUpdated, memberOptions => memberOptions.MapFrom(source => source.LastModified));

      // Encrypted is true only when EncryptionKey is neither null nor empty, so an empty string
      // yields false. Quota is a flag that is true whenever QuotaInGigabytes has a value,
      // including zero. The license key is read through a null-conditional, so a device with no
      // linked account gets null. AgentAmazonS3CompatibleDeviceAfterMapAction runs after all of
      // these members have been assigned.
      CreateMap<AgentAmazonS3CompatibleDevice, WebAmazonS3CompatibleDevice>()
      .IncludeBase<AgentDeviceBase, Device>()
        .ForMember(destination => destination.AgentDeviceId, memberOptions => memberOptions.MapFrom(source => source.AgentAmazonS3CompatibleDeviceId))
        .ForMember(destination => destination.SecretAccessKey,
          memberOptions => memberOptions.ConvertUsing(
            new EncryptedStringResolver(),
            sourceMember => sourceMember.SecretAccessKey))
        .ForMember(destination => destination.Encrypted, memberOptions => memberOptions.MapFrom(sourceMember => !string.IsNullOrEmpty(sourceMember.EncryptionKey)))
        .ForMember(destination => destination.EncryptionKey,
          memberOptions => memberOptions.ConvertUsing(
            new EncryptedStringResolver(),
            sourceMember => sourceMember.EncryptionKey))
        .ForMember(destination => destination.Quota,
          memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.QuotaInGigabytes.HasValue))
        .ForMember(destination => destination.BackupClientLicenseKey,
          memberOptions => memberOptions.MapFrom((AgentAmazonS3CompatibleDevice sourceMember, WebAmazonS3CompatibleDevice destinationMember) => sourceMember.AmazonS3CompatibleCloudStorageAccount?.BackupClientLicenseKey))
        .AfterMap<AgentAmazonS3CompatibleDeviceAfterMapAction>();

      // Each database device type stores its identifier under its own property name. The maps from
      // here on copy that property into the common AgentDeviceId.
      CreateMap<agent_amazons3_devices, AmazonS3Device>()
        .IncludeBase<AgentDeviceBase, Device>()
        .ForMember(destination => destination.AgentDeviceId, memberOptions => memberOptions.MapFrom(source => source.AgentAmazonS3DeviceId));

      CreateMap<agent_xsp_devices, Common.Models.Agents.Devices.Cloud.CloudDevice>()
        .IncludeBase<AgentDeviceBase, Device>()
        .ForMember(destination => destination.AgentDeviceId, memberOptions => memberOptions.MapFrom(source => source.AgentXspDeviceId));

      CreateMap<agent_ftp_devices, Common.Models.Agents.Devices.FTP.FtpDevice>()
        .IncludeBase<AgentDeviceBase, Device>()
        .ForMember(destination => destination.AgentDeviceId, memberOptions => memberOptions.MapFrom(source => source.AgentFtpDeviceId));

      // The local device map also passes both Password and EncryptionKey through
      // EncryptedStringResolver, unlike the FTP, network, cloud and system maps, which map only
      // the identifier explicitly.
      CreateMap<AgentLocalDevice, LocalDevice>()
        .IncludeBase<AgentDeviceBase, Device>()
        .ForMember(destination => destination.AgentDeviceId, memberOptions => memberOptions.MapFrom(source => source.AgentLocalDeviceId))
        .ForMember(destination => destination.Password,
          memberOptions => memberOptions.ConvertUsing(
            new EncryptedStringResolver(),
            sourceMember => sourceMember.Password))
        .ForMember(destination => destination.EncryptionKey,
          memberOptions => memberOptions.ConvertUsing(
            new EncryptedStringResolver(),
            sourceMember => sourceMember.EncryptionKey));
      
      CreateMap<agent_network_devices, Common.Models.Agents.Devices.Network.NetworkDevice>()
        .IncludeBase<AgentDeviceBase, Device>()
        .ForMember(destination => destination.AgentDeviceId, memberOptions => memberOptions.MapFrom(source => source.AgentNetworkDeviceId));

      // The system device map has the same shape as the network, FTP, cloud and S3 maps: the base
      // fields come from IncludeBase, and only the identifier is configured here.
      CreateMap<agent_system_devices, Common.Models.Agents.Devices.FileSystem.SystemDevice>()
        .IncludeBase<AgentDeviceBase, Device>()
        .ForMember(destination => destination.AgentDeviceId, memberOptions => memberOptions.MapFrom(source => source.AgentSystemDeviceId));
    }
  }
}
