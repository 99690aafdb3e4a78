/*
 * Maps the business Agent to the agent database entity, renaming each OperatingSystem* member to
 * its shorter OS* column, for example OperatingSystemName to OSName. All other members map by
 * matching name.
 */
using AutoMapper;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    public class AgentProfile : Profile
    {
        public AgentProfile()
        {
            // The read direction (an action's agents) is this map reversed: the OS* columns come
            // back under the OperatingSystem* names.
            CreateMap<Agent, Database.Model.agent>()
                .ForMember(destinationMember => destinationMember.OSPlatformId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OperatingSystemPlatformId))
                .ForMember(destinationMember => destinationMember.OSName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OperatingSystemName))
                .ForMember(destinationMember => destinationMember.OSEdition, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OperatingSystemEdition))
                .ForMember(destinationMember => destinationMember.OSServicePack, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OperatingSystemServicePack))
                .ForMember(destinationMember => destinationMember.OSArchitecture, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OperatingSystemArchitecture))
                .ForMember(destinationMember => destinationMember.OSVersion, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.OperatingSystemVersion))
                .ReverseMap();
        }
    }
}
