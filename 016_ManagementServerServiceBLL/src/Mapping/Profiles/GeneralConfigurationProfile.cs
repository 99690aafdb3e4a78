/*
 * AutoMapper maps the general_configurations entity to GeneralConfiguration and back by matching
 * member names.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;

    public class GeneralConfigurationProfile : Profile
    {
        public GeneralConfigurationProfile()
        {
            CreateMap<general_configurations, GeneralConfiguration>();

            // The reverse map ignores user and user1, so mapping onto an existing entity leaves
            // them untouched.
            CreateMap<GeneralConfiguration, general_configurations>()
                .ForMember(destinationMember => destinationMember.user, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.user1, memberOptions => memberOptions.Ignore());
        }
    }
}
