/*
 * Configures AutoMapper to map Settings, and its BackupSettings subtype through Include, onto
 * BackupPolicySetting2.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class SettingsProfile : Profile
    {
        public SettingsProfile()
        {
            // Source members are checked in validation, and RunAsLoggedIn is always set to true
            // regardless of the source value, including for BackupSettings.
            CreateMap<Settings, BackupPolicySetting2>(MemberList.Source)
                .Include<BackupSettings, BackupPolicySetting2>()
                .ForMember(destinationMember => destinationMember.RunAsLoggedIn, memberOptions => memberOptions.MapFrom(sourceMember => true));


        }
    }
}
