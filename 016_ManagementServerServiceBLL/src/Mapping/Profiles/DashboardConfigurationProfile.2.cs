using AutoMapper;
using ManagementServer.DataEntities;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Represents the implementation of  <see cref="Profile" /> to map the dashboard settings data-entities and data-contracts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This profile has been implemeted using <a href="http://automapper.org/">AutoMapper</a> library.
    /// </para>
    /// </remarks>
    /// <seealso cref="DashboardSetting" />
    /// <seealso cref="general_dashboard_settings" />
    /// <seealso cref="general_settings" />
    /// <seealso cref="AutoMapper.Profile" />
    public class DashboardConfigurationProfile : Profile
    {
        /// <summary>
        /// Configures the profile for implementation.
        /// </summary>
        protected override void Configure()
        {
            // Dashboard settings can be read from both general_settings and
            // general_dashboard_settings, with members matched by name.
            Mapper.CreateMap<general_settings, DashboardSetting>();
            // When writing to general_settings, members with the same name are overwritten,
            // including ones shared with general settings.
            Mapper.CreateMap<DashboardSetting, general_settings>();
            Mapper.CreateMap<general_dashboard_settings, DashboardSetting>();
            Mapper.CreateMap<DashboardSetting, general_dashboard_settings>();
        }
    }
}
