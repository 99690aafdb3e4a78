/*
 * AutoMapper maps the dashboard_configurations entity to the DashboardConfiguration model and
 * back, copying members by name.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;

    public class DashboardConfigurationProfile : Profile
    {
        public DashboardConfigurationProfile()
        {
            // JobStatus and CustomerIds are ignored, so this map never sets them and configuration
            // validation skips them.
            CreateMap<dashboard_configurations, DashboardConfiguration>()
                .ForMember(destinationMember => destinationMember.JobStatus, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.CustomerIds, memberOptions => memberOptions.Ignore());

            // Mapping back to the entity ignores job_status, the group collection and both user
            // members, so mapping onto an existing entity leaves their current values in place.
            CreateMap<DashboardConfiguration, dashboard_configurations>()
                .ForMember(destinationMember => destinationMember.job_status, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.dashboard_configuration_groups, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.user, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.user1, memberOptions => memberOptions.Ignore());
        }
    }
}
