/*
 * Defines the AutoMapper mappings between the agent device view models, the service-layer device
 * objects and the database rows, for both network devices and cloud devices. Create and edit view
 * models map onto AgentNetworkDevice or AgentXspDevice, and database rows map back into view, edit
 * and details view models. The write maps rename fields and invert several flags, and the read
 * maps undo that renaming and inversion. Password and encryption-key fields go one way only: they
 * are written from the view models and ignored when a stored row is read back. Members not named
 * in a map are matched by AutoMapper's same-name convention.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
   using Encryption;

   using ManagementServer.Service.BLL;
   using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
   using ManagementServer.Web.Common.Models.Agents.Devices.Network;

   /// <summary>
   /// Registers all device maps in its constructor, so the maps take effect once this profile is
   /// added to an AutoMapper configuration.
   /// </summary>
   public class AgentDeviceProfile : AutoMapper.Profile
   {
      public AgentDeviceProfile()
      {
         // The password is copied from EncryptedPassword as it stands, so the view model must
         // already hold the encrypted form; unlike the cloud map below, nothing is encrypted here.
         // A null UserName becomes an empty string. DeviceStatusType is ignored, so the device
         // status type is never taken from user input.
         this.CreateMap<CreateNetworkDeviceViewModel, AgentNetworkDevice>()
            .ForMember(destinationMember => destinationMember.Name, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceName))
            .ForMember(destinationMember => destinationMember.UserName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserName ?? string.Empty))
            .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EncryptedPassword))
            .ForMember(destinationMember => destinationMember.DeviceStatusType, memberOptions => memberOptions.Ignore());

         // Read-only details view: the row's device-prefixed status fields and LastModified are
         // renamed to the view model's shorter names.
         this.CreateMap<ManagementServer.Database.Model.agent_network_devices, NetworkDeviceDetailsViewModel>()
            .ForMember(destinationMember => destinationMember.DeviceName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name))
            .ForMember(destinationMember => destinationMember.StatusType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusType))
            .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatus))
            .ForMember(destinationMember => destinationMember.StatusUpdated, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusUpdated))
            .ForMember(destinationMember => destinationMember.LastUpdated, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastModified));

         // Password is ignored so the edit form never receives the stored password and starts with
         // it blank.
         this.CreateMap<ManagementServer.Database.Model.agent_network_devices, EditNetworkDeviceViewModel>()
            .ForMember(destinationMember => destinationMember.DeviceName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name))
            .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.Ignore())
            .ForMember(destinationMember => destinationMember.StatusType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusType));

         // Mirrors the create map: the password must arrive already encrypted, a null UserName
         // becomes an empty string, and DeviceStatusType is left out.
         this.CreateMap<EditNetworkDeviceViewModel, AgentNetworkDevice>()
            .ForMember(destinationMember => destinationMember.Name, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceName))
            .ForMember(destinationMember => destinationMember.UserName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UserName ?? string.Empty))
            .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EncryptedPassword))
            .ForMember(destinationMember => destinationMember.DeviceStatusType, memberOptions => memberOptions.Ignore());

         // These two maps declare no members of their own. Their renames, flag inversions and
         // encryption come from the CloudDeviceViewModel map, which lists them with Include.
         this.CreateMap<EditCloudDeviceViewModel, AgentXspDevice>();
         this.CreateMap<CreateCloudDeviceFromExistingCloudStorageAccountViewModel, AgentXspDevice>();

         // The shared cloud write map. Because of the Include calls, every member rule below also
         // applies to the two derived view models. Password and EncryptionKey pass through
         // EncryptionUtility.Encrypt before they are stored. EncryptionType is always set to 11.
         // The two key flags are written as a complementary pair from one checkbox: true gives
         // ForceUsePasswordForKey=true and SpecifySecretKey=false, and false gives the reverse.
         // SpecifyCredentials is the inverse of UseWindowsCredentials.
         this.CreateMap<CloudDeviceViewModel, AgentXspDevice>()
            .Include<CreateCloudDeviceFromExistingCloudStorageAccountViewModel, AgentXspDevice>()
            .Include<EditCloudDeviceViewModel, AgentXspDevice>()
            .ForMember(destinationMember => destinationMember.Name, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceName))
            .ForMember(destinationMember => destinationMember.IPAddress, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ServerAddress))
            .ForMember(destinationMember => destinationMember.SpecifyCredentials, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.UseWindowsCredentials))
            .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Encrypt(sourceMember.Password)))
            .ForMember(destinationMember => destinationMember.EncryptionType, memberOptions => memberOptions.MapFrom(sourceMember => 11))
            .ForMember(destinationMember => destinationMember.ForceUsePasswordForKey, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.UseLogonPasswordAsEncryptionKey))
            .ForMember(destinationMember => destinationMember.SpecifySecretKey, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.UseLogonPasswordAsEncryptionKey))
            .ForMember(destinationMember => destinationMember.SecretKey, memberOptions => memberOptions.MapFrom(sourceMember => EncryptionUtility.Encrypt(sourceMember.EncryptionKey)))
            .ForMember(destinationMember => destinationMember.SecretKeyHint, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EncryptionKeyHint))
            .ForMember(destinationMember => destinationMember.BandwidthLimited, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LimitNetworkBandwidth))
            .ForMember(destinationMember => destinationMember.BandwidthValue, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MaximumNetworkBandwidthInKilobytesPerSecond))
            .ForMember(destinationMember => destinationMember.ThrottleValue, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.MaximumCpuUtilizationInPercentage))
            .ForMember(destinationMember => destinationMember.SecretBlockBackup, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BlockBackupsIfAdministratorCanRecoverData))
            .ForMember(destinationMember => destinationMember.BackupDir, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.TemporaryFilesFolder));

         // The base read map for cloud devices, reused by the edit and details maps through
         // IncludeBase. Password and EncryptionKey are ignored, so stored secrets are not copied
         // back into the view model. EncryptionType shows "AES 128" only when the stored value is
         // 11 and "Unknown" for any other value. UseLogonPasswordAsEncryptionKey is true if either
         // flag points to the logon password, so the written pair (true,false) reads back as true
         // and (false,true) as false. IsAgentConnected is read through the row's Agent navigation
         // property.
         this.CreateMap<ManagementServer.Database.Model.agent_xsp_devices, ViewOrEditCloudDeviceViewModel>()
            .ForMember(destinationMember => destinationMember.AgentCloudDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentXspDeviceId))
            .ForMember(destinationMember => destinationMember.DeviceName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name))
            .ForMember(destinationMember => destinationMember.ServerAddress, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.IPAddress))
            .ForMember(destinationMember => destinationMember.UseWindowsCredentials, memberOptions => memberOptions.MapFrom(sourceMember => !sourceMember.SpecifyCredentials))
            .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.Ignore())
            .ForMember(destinationMember => destinationMember.EncryptionType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.EncryptionType == 11L ? "AES 128" : "Unknown"))
            .ForMember(destinationMember => destinationMember.UseLogonPasswordAsEncryptionKey, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ForceUsePasswordForKey || !sourceMember.SpecifySecretKey))
            .ForMember(destinationMember => destinationMember.EncryptionKey, memberOptions => memberOptions.Ignore())
            .ForMember(destinationMember => destinationMember.EncryptionKeyHint, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.SecretKeyHint))
            .ForMember(destinationMember => destinationMember.IsAgentConnected, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Agent.IsConnected))
            .ForMember(destinationMember => destinationMember.LimitNetworkBandwidth, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BandwidthLimited))
            .ForMember(destinationMember => destinationMember.MaximumNetworkBandwidthInKilobytesPerSecond, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BandwidthValue))
            .ForMember(destinationMember => destinationMember.MaximumCpuUtilizationInPercentage, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.ThrottleValue))
            .ForMember(destinationMember => destinationMember.BlockBackupsIfAdministratorCanRecoverData, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.SecretBlockBackup))
            .ForMember(destinationMember => destinationMember.TemporaryFilesFolder, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupDir))
            .ForMember(destinationMember => destinationMember.StatusType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusType))
            .ForMember(destinationMember => destinationMember.Status, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatus))
            .ForMember(destinationMember => destinationMember.StatusUpdated, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusUpdated))
            .ForMember(destinationMember => destinationMember.LastUpdated, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.LastModified));

         // Inherits every rule of the ViewOrEdit map and adds AgentId, so the edited device can be
         // written back against its agent.
         this.CreateMap<ManagementServer.Database.Model.agent_xsp_devices, EditCloudDeviceViewModel>()
            .IncludeBase<ManagementServer.Database.Model.agent_xsp_devices, ViewOrEditCloudDeviceViewModel>()
            .ForMember(destinationMember => destinationMember.AgentId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentId));

         // Takes the ViewOrEdit rules unchanged, so details pages show the same renamed fields
         // with secrets left out.
         this.CreateMap<ManagementServer.Database.Model.agent_xsp_devices, CloudDeviceDetailsViewModel>()
            .IncludeBase<ManagementServer.Database.Model.agent_xsp_devices, ViewOrEditCloudDeviceViewModel>();
      }
   }
}
