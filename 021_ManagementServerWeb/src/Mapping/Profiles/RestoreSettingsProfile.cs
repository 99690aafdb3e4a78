/*
 * Maps web restore settings onto service-layer restore policy settings, matching members by name.
 */
using AutoMapper;
using Settings = ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Profiles {
    public class RestoreSettingsProfile : Profile {
        public RestoreSettingsProfile() {
            CreateMap<Settings.RestoreSettings, Service.BLL.RestorePolicySettings>();
        }
    }
}
