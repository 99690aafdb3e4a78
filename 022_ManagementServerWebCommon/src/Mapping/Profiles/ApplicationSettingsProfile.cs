/*
 * Registers AutoMapper maps between the database settings row and the service setting type, and
 * between service-layer settings objects and their view models. No member rules are given, so
 * members are matched by name. Agent, notification, user registration and webhook settings map
 * both ways, while security and update settings map only from service object to view model.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Settings;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class ApplicationSettingsProfile : Profile
    {
        public ApplicationSettingsProfile()
        {
            CreateMap<application_settings, ApplicationSetting>();

            CreateMap<ApplicationSetting, application_settings>();
            
            CreateMap<AgentApplicationSettings, AgentSettingsViewModel>();

            CreateMap<AgentSettingsViewModel, AgentApplicationSettings>();
            
            CreateMap<EmailServerSettings, NotificationSettingsViewModel>();

            CreateMap<NotificationSettingsViewModel, EmailServerSettings>();
            
            // No reverse map is registered here, so this profile gives no map from these view
            // models back to their service types.
            CreateMap<SecurityApplicationSettings, SecuritySettingsViewModel>();
            
            CreateMap<UserRegistrationApplicationSettings, UserRegistrationSettingsViewModel>();

            CreateMap<UserRegistrationSettingsViewModel, UserRegistrationApplicationSettings>();
            
            CreateMap<UpdateApplicationSettings, UpdateSettingsViewModel>();
            
            CreateMap<WebHookApplicationSettings, WebHookSettingsViewModel>();

            CreateMap<WebHookSettingsViewModel, WebHookApplicationSettings>();
        }
    }
}
