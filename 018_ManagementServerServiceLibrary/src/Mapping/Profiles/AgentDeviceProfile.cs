/*
 * Registers AutoMapper maps in both directions between the device types of AgentService and the
 * business-layer device models, one pair per device kind. Each derived pair inherits the base
 * AgentDevice pair's member setup through IncludeBase, and members otherwise match by name. The
 * only per-member rule is the Password conversion on the outgoing local-device map.
 */
using AutoMapper;
using ManagementServer.Database.Model.Mapping.Resolvers;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Models.Agent.Devices;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class AgentDeviceProfile : Profile
    {
        public AgentDeviceProfile()
        {
            // Base pair: every derived map below includes it, so a member setting added here
            // applies to all device kinds in that direction.
            CreateMap<AgentService.AgentDevice, AgentDevice>();

            CreateMap<AgentDevice, AgentService.AgentDevice>();
            // IncludeBase takes on the base map's configuration, so only members that differ need
            // their own ForMember; the S3-compatible maps declare none.
            CreateMap<AgentService.AgentAmazonS3CompatibleDevice, AgentAmazonS3CompatibleDevice>()
                .IncludeBase<AgentService.AgentDevice, AgentDevice>();

            CreateMap<AgentAmazonS3CompatibleDevice, AgentService.AgentAmazonS3CompatibleDevice>()
                .IncludeBase<AgentDevice, AgentService.AgentDevice>();
            CreateMap<AgentService.AgentAmazonS3Device, AgentAmazonS3Device>()
                .IncludeBase<AgentService.AgentDevice, AgentDevice>();

            CreateMap<AgentAmazonS3Device, AgentService.AgentAmazonS3Device>()
                .IncludeBase<AgentDevice, AgentService.AgentDevice>();
            CreateMap<AgentService.AgentFtpDevice, AgentFtpDevice>()
                .IncludeBase<AgentService.AgentDevice, AgentDevice>();

            CreateMap<AgentFtpDevice, AgentService.AgentFtpDevice>()
                .IncludeBase<AgentDevice, AgentService.AgentDevice>();
            // The incoming local map has no Password rule, so the service value is copied by name
            // unchanged, unlike the outgoing map below.
            CreateMap<AgentService.AgentLocalDevice, AgentLocalDevice>()
                .IncludeBase<AgentService.AgentDevice, AgentDevice>();

            // The agent decrypts a device's password: the plain password of the business device goes to it encrypted.
            CreateMap<AgentLocalDevice, AgentService.AgentLocalDevice>()
                .IncludeBase<AgentDevice, AgentService.AgentDevice>()
                .ForMember(destinationMember => destinationMember.Password, memberOptions => memberOptions.ConvertUsing(new DecryptedStringResolver(), sourceMember => sourceMember.Password));
            CreateMap<AgentService.AgentNetworkDevice, AgentNetworkDevice>()
                .IncludeBase<AgentService.AgentDevice, AgentDevice>();

            CreateMap<AgentNetworkDevice, AgentService.AgentNetworkDevice>()
                .IncludeBase<AgentDevice, AgentService.AgentDevice>();
            CreateMap<AgentService.AgentSystemDevice, AgentSystemDevice>()
                .IncludeBase<AgentService.AgentDevice, AgentDevice>();

            CreateMap<AgentSystemDevice, AgentService.AgentSystemDevice>()
                .IncludeBase<AgentDevice, AgentService.AgentDevice>();
            CreateMap<AgentService.AgentXspDevice, AgentXspDevice>()
                .IncludeBase<AgentService.AgentDevice, AgentDevice>();

            // Like the other kinds except local, both Xsp directions map purely by member name.
            CreateMap<AgentXspDevice, AgentService.AgentXspDevice>()
                .IncludeBase<AgentDevice, AgentService.AgentDevice>();
        }
    }
}
