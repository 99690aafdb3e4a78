/*
 * Pairs each of five agent device kinds (system, FTP, Amazon S3, network, XSP) with its database
 * entity in both directions. Writing to the database, the shared AgentDeviceId becomes the
 * entity's kind-specific key column. Reading back, that key is copied into AgentDeviceId again, so
 * an id survives a round trip unchanged. Members not named here map by matching name. How
 * IsDeleted is filled on reading differs per kind, as the read maps below show.
 */
using AutoMapper;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    public class AgentDeviceProfile : Profile
    {
        public AgentDeviceProfile()
        {
            CreateMap<AgentSystemDevice, Database.Model.agent_system_devices>()
                .ForMember(destinationMember => destinationMember.AgentSystemDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentDeviceId))
                .ForMember(destinationMember => destinationMember.Agent, memberOptions => memberOptions.Ignore()); // To avoid infinite recursion

            // IsDeleted is set to the constant false for every system device read, whatever the
            // row holds; the FTP and Amazon S3 read maps below do the same, so these three kinds
            // never read back as deleted.
            CreateMap<Database.Model.agent_system_devices, AgentSystemDevice>()
                .ForMember(destinationMember => destinationMember.AgentDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentSystemDeviceId))
                .ForMember(destinationMember => destinationMember.IsDeleted, memberOptions => memberOptions.MapFrom(sourceMember => false));
            
            CreateMap<AgentFtpDevice, Database.Model.agent_ftp_devices>()
                .ForMember(destinationMember => destinationMember.AgentFtpDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentDeviceId))
                .ForMember(destinationMember => destinationMember.Agent, memberOptions => memberOptions.Ignore()); // To avoid infinite recursion

            CreateMap<Database.Model.agent_ftp_devices, AgentFtpDevice>()
                .ForMember(destinationMember => destinationMember.AgentDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentFtpDeviceId))
                .ForMember(destinationMember => destinationMember.IsDeleted, memberOptions => memberOptions.MapFrom(sourceMember => false));

            CreateMap<AgentAmazonS3Device, Database.Model.agent_amazons3_devices>()
                .ForMember(destinationMember => destinationMember.AgentAmazonS3DeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentDeviceId))
                .ForMember(destinationMember => destinationMember.Agent, memberOptions => memberOptions.Ignore()); // To avoid infinite recursion

            CreateMap<Database.Model.agent_amazons3_devices, AgentAmazonS3Device>()
                .ForMember(destinationMember => destinationMember.AgentDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentAmazonS3DeviceId))
                .ForMember(destinationMember => destinationMember.IsDeleted, memberOptions => memberOptions.MapFrom(sourceMember => false));

            // Because Created is ignored in the network and XSP write maps, mapping onto an
            // existing entity leaves its stored creation time as it was.
            CreateMap<AgentNetworkDevice, Database.Model.agent_network_devices>()
                .ForMember(destinationMember => destinationMember.AgentNetworkDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentDeviceId))
                .ForMember(destinationMember => destinationMember.Agent, memberOptions => memberOptions.Ignore()) // To avoid infinite recursion
                .ForMember(destinationMember => destinationMember.Created, memberOptions => memberOptions.Ignore()); // Handled by DbContext value generator

            // Unlike the system, FTP and S3 maps, IsDeleted comes from the row's status: a row
            // whose DeviceStatusType is DeleteDevicePending reads back with IsDeleted true, and
            // any other status gives false. A null Domain reads back as an empty string, so this
            // map never hands out a null Domain.
            CreateMap<Database.Model.agent_network_devices, AgentNetworkDevice>()
                .ForMember(destinationMember => destinationMember.AgentDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentNetworkDeviceId))
                .ForMember(destinationMember => destinationMember.IsDeleted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.DeviceStatusType == Common.DeviceStatusType.DeleteDevicePending))
                .ForMember(destinationMember => destinationMember.Domain, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Domain ?? string.Empty));

            CreateMap<AgentXspDevice, Database.Model.agent_xsp_devices>()
                .ForMember(destinationMember => destinationMember.AgentXspDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentDeviceId))
                .ForMember(destinationMember => destinationMember.Agent, memberOptions => memberOptions.Ignore()) // To avoid infinite recursion
                .ForMember(destinationMember => destinationMember.Created, memberOptions => memberOptions.Ignore()); // Handled by DbContext value generator

            // Only the key is renamed for XSP devices. Unlike the other read maps, IsDeleted gets
            // no explicit rule here, so it is filled only by AutoMapper's name matching if the
            // entity has a same-named member.
            CreateMap<Database.Model.agent_xsp_devices, AgentXspDevice>()
                .ForMember(destinationMember => destinationMember.AgentDeviceId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.AgentXspDeviceId));
        }
    }
}
