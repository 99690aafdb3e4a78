/*
 * Registers AutoMapper type maps between the stored settings row, business-layer settings objects
 * and the settings page view models. Most pairs are registered in both directions, so stored
 * settings can fill a form and a posted form can be turned back into settings. Every map here
 * relies on AutoMapper's match-by-name convention, with no per-member rules.
 */
using AutoMapper;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class ApplicationSettingsProfile : Profile
    {
        public ApplicationSettingsProfile() 
        {
            // The database row and the shared setting model map both ways.
            CreateMap<ManagementServer.Database.Model.application_settings, ManagementServer.Web.Common.Models.ApplicationSetting>();
            CreateMap<ManagementServer.Web.Common.Models.ApplicationSetting, ManagementServer.Database.Model.application_settings>();

            CreateMap<ManagementServer.Service.BLL.AgentApplicationSettings, ManagementServer.Web.Models.Settings.AgentSettingsViewModel>();
            CreateMap<ManagementServer.Web.Models.Settings.AgentSettingsViewModel, ManagementServer.Service.BLL.AgentApplicationSettings>();

            CreateMap<ManagementServer.Service.BLL.EmailServerSettings, ManagementServer.Web.Models.Settings.NotificationSettingsViewModel>();
            CreateMap<ManagementServer.Web.Models.Settings.NotificationSettingsViewModel, ManagementServer.Service.BLL.EmailServerSettings>();

            // Only the business-to-view direction is registered for security settings, so these
            // settings can be shown through this profile but not mapped back.
            CreateMap<ManagementServer.Service.BLL.Models.SecurityApplicationSettings, ManagementServer.Web.Models.Settings.SecuritySettingsViewModel>();
            
            CreateMap<ManagementServer.Service.BLL.Models.UserRegistrationApplicationSettings, ManagementServer.Web.Models.Settings.UserRegistrationSettingsViewModel>();
            CreateMap<ManagementServer.Web.Models.Settings.UserRegistrationSettingsViewModel, ManagementServer.Service.BLL.Models.UserRegistrationApplicationSettings>();

            // Update settings, like security settings, map only from the business model to the
            // view model.
            CreateMap<ManagementServer.Service.BLL.Models.UpdateApplicationSettings, ManagementServer.Web.Models.Settings.UpdateSettingsViewModel>();

            CreateMap<ManagementServer.Service.BLL.Models.WebHookApplicationSettings, ManagementServer.Web.Models.Settings.WebHookSettingsViewModel>();
            CreateMap<ManagementServer.Web.Models.Settings.WebHookSettingsViewModel, ManagementServer.Service.BLL.Models.WebHookApplicationSettings>();
        }
    }

}
