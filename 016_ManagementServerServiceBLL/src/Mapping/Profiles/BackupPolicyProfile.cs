/*
 * Converts backup policies and their settings between the BackupPolicy2 and BackupPolicy types in
 * both directions. MemberList.Source makes configuration validation check that every source member
 * is mapped, rather than every destination member.
 */
using AutoMapper;
using ManagementServer.Common;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    public class BackupPolicyProfile : Profile
    {
        public BackupPolicyProfile()
        {
            CreateMap<BackupPolicy2, BackupPolicy>(MemberList.Source);

            // The verify mode collapses to a flag: any mode but None becomes true.
            CreateMap<BackupPolicySetting2, BackupPolicySetting>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.BackupVerify, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupVerify != BackupVerifyMode.None));

            CreateMap<BackupPolicy, BackupPolicy2>(MemberList.Source);

            // On the way back, true becomes Quick and false becomes None, so a round trip keeps
            // only whether verification was on, not which mode was chosen.
            CreateMap<BackupPolicySetting, BackupPolicySetting2>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.BackupVerify, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupVerify == false ? BackupVerifyMode.None : BackupVerifyMode.Quick));
        }
    }
}
