/*
 * Registers AutoMapper maps that move backup policy settings between the agent service types and
 * the BLL types. The base settings map runs both ways, and derived maps inherit its member rules
 * through IncludeBase. The older agent setting stores verification as a bool, while the second
 * agent version and the BLL use a verify mode enum, so several maps convert between the two.
 */
using AutoMapper;
using ManagementServer.Service.Library.AgentService;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class BackupPolicySettingProfile : Profile
    {
        public BackupPolicySettingProfile()
        {
            CreateMap<BasePolicySettings, BLL.BasePolicySettings>();
            CreateMap<BLL.BasePolicySettings, BasePolicySettings>();

            CreateMap<AgentService.BackupPolicySetting, BLL.BackupPolicySetting>()
                .IncludeBase<BasePolicySettings, BLL.BasePolicySettings>();

            // The older agent setting holds only a bool, so true becomes Full and false becomes
            // None; no other mode can come from this source.
            CreateMap<AgentService.BackupPolicySetting, BLL.BackupPolicySetting2>()
                .IncludeBase<BasePolicySettings, BLL.BasePolicySettings>()
                .ForMember(destinationMember => destinationMember.BackupVerify,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupVerify ? BLL.BackupVerifyMode.Full : BLL.BackupVerifyMode.None)
                );

            // Its own BackupVerify rule replaces the bool rule inherited from the map above. The
            // enum casts here and in the reverse map go by numeric value, so the agent and BLL
            // enums must keep matching values; a null retention type stays null.
            CreateMap<AgentService.BackupPolicySetting2, BLL.BackupPolicySetting2>()
                .IncludeBase<AgentService.BackupPolicySetting, BLL.BackupPolicySetting2>()
                .ForMember(destinationMember => destinationMember.BackupVerify,
                    memberOptions => memberOptions.MapFrom(sourceMember => (BLL.BackupVerifyMode)sourceMember.BackupVerify))
                .ForMember(destinationMember => destinationMember.LogNotifyOption,
                    memberOptions => memberOptions.MapFrom(sourceMember => (BLL.LogNotifyOption)sourceMember.LogNotifyOption))
                .ForMember(destinationMember => destinationMember.RetentionType,
                    memberOptions => memberOptions.MapFrom(sourceMember => (BLL.RetentionTypes?)sourceMember.RetentionType));

            CreateMap<BLL.BackupPolicySetting2, AgentService.BackupPolicySetting2>()
                .IncludeBase<BLL.BasePolicySettings, BasePolicySettings>()
                .ForMember(destinationMember => destinationMember.BackupVerify,
                    memberOptions => memberOptions.MapFrom(sourceMember => (AgentService.BackupVerifyMode)sourceMember.BackupVerify))
                .ForMember(destinationMember => destinationMember.LogNotifyOption,
                    memberOptions => memberOptions.MapFrom(sourceMember => (AgentService.LogNotifyOption)sourceMember.LogNotifyOption))
                .ForMember(destinationMember => destinationMember.RetentionType,
                    memberOptions => memberOptions.MapFrom(sourceMember => (AgentService.RetentionTypes?)sourceMember.RetentionType));

            // Registered so that the IncludeBase in the next map has a base map to inherit from.
            CreateMap<AgentService.BackupPolicySetting, BasePolicySettings>();
            // Downgrades a second-version setting to the older form: any mode other than None,
            // such as Full, becomes true, and the exact mode is lost.
            CreateMap<AgentService.BackupPolicySetting2, AgentService.BackupPolicySetting>()
                .IncludeBase<AgentService.BackupPolicySetting, BasePolicySettings>()
                .ForMember(destinationMember => destinationMember.BackupVerify, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupVerify != AgentService.BackupVerifyMode.None));
        }
    }
}
