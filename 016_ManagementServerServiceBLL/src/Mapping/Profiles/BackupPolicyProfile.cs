using AutoMapper;
using ManagementServer.Common;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Converts between the two policy shapes; MemberList.Source checks that every source member is
    /// mapped, not every destination one.
    /// </summary>
    public class BackupPolicyProfile : Profile
    {
        public BackupPolicyProfile()
        {
            CreateMap<Models.Policies.BackupPolicy2, Models.Policies.BackupPolicy>(MemberList.Source);

            // Any verify mode other than None becomes true, so the specific mode is lost.
            CreateMap<Models.Policies.BackupPolicySetting2, Models.Policies.BackupPolicySetting>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.BackupVerify, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupVerify != BackupVerifyMode.None));

            CreateMap<Models.Policies.BackupPolicy, Models.Policies.BackupPolicy2>(MemberList.Source);

            // The flag maps false to None and true to Quick, so a round trip from
            // BackupPolicySetting2 turns any non-None mode into Quick.
            CreateMap<Models.Policies.BackupPolicySetting, Models.Policies.BackupPolicySetting2>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.BackupVerify, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BackupVerify == false ? BackupVerifyMode.None : BackupVerifyMode.Quick));
        }
    }
}
