/*
 * AutoMapper profile for local agent devices with two maps. The first goes from the service-layer
 * device to the web LocalDevice and reuses the base AgentDevice-to-Device member settings. The
 * second goes from the web model to the database entity. Password and EncryptionKey are never
 * copied out to the web model.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Models; 
using ManagementServer.Web.Common.Models.Agents.Devices.Local;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class AgentLocalDeviceProfile : Profile
    {
        public AgentLocalDeviceProfile()
        {
            // IncludeBase carries over the member settings of the AgentDevice-to-Device map, which
            // must also be registered for the configuration to be valid.
            CreateMap<AgentLocalDevice, LocalDevice>()
                .IncludeBase<AgentDevice, Models.Device>()
                .ForMember(destinationMember => destinationMember.Password, memberOptions =>
                {
                    // Don't map this ever
                    memberOptions.Ignore();
                })
                .ForMember(destinationMember => destinationMember.EncryptionKey, memberOptions =>
                {
                    // Don't map this ever
                    memberOptions.Ignore();
                });
            // The listed members are left alone by this map, so the key, delete flag, status
            // fields, timestamp and Agent link keep their existing or default values.
            CreateMap<LocalDevice, Database.Model.AgentLocalDevice>()
                .Ignore(destinationMember => destinationMember.AgentLocalDeviceId,
                    destinationMember => destinationMember.IsDeleted,
                    destinationMember => destinationMember.DeviceStatus,
                    destinationMember => destinationMember.DeviceStatusType,
                    destinationMember => destinationMember.DeviceStatusUpdated,
                    destinationMember => destinationMember.LastModified,
                    destinationMember => destinationMember.Agent);
        }
    }
}
