/*
 * AutoMapper copies EmailServerSettings into UserRegistrationApplicationSettings, matching members
 * by name with no custom rules.
 */
using ManagementServer.Service.BLL.Models;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;

    public class UserRegistrationApplicationSettingsProfile : Profile
    {
        public UserRegistrationApplicationSettingsProfile()
        {
            CreateMap<EmailServerSettings, UserRegistrationApplicationSettings>();
        }
    }
}
