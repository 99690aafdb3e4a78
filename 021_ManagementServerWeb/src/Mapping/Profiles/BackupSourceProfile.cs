/*
 * Registers AutoMapper maps that turn a BackupSourceObject into a BackupSource, and a BackupSource
 * into a BackupPolicySelection.
 */
namespace ManagementServer.Web.Mapping.Profiles
{
    using AutoMapper;

    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Common.Models.Jobs;

    public class BackupSourceProfile : global::AutoMapper.Profile
    {
        public BackupSourceProfile()
        {
            // MemberList.Source makes configuration validation require every source member to be
            // consumed, so Type is mapped to SelectionType explicitly.
            this.CreateMap<BackupSource, BackupPolicySelection>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.SelectionType, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Type));

            this.CreateMap<BackupSourceObject, BackupSource>(MemberList.Source);
        }
    }
}
