/*
 * Maps selections in both directions between the service-layer BackupSourceSelection and the web
 * BasePolicySelection and BackupPolicySelection models. The service type calls the selection kind
 * Type while the web models call it SelectionType, so every map that has to bridge the two names
 * renames that member.
 */
namespace ManagementServer.Web.Mapping.Profiles
{
    using AutoMapper;

    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Common.Models.Jobs;

    public class BackupSourceSelectionProfile : Profile
    {
        public BackupSourceSelectionProfile()
        {
            this.CreateMap<BackupSourceSelection, BasePolicySelection>()
                .ForMember(
                    destinationMember => destinationMember.SelectionType,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Type));

            this.CreateMap<BackupSourceSelection, BackupPolicySelection>(MemberList.Source)
                .ForMember(
                    destinationMember => destinationMember.SelectionType,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Type));

            // Includes no rename of its own. It gets the SelectionType-to-Type rule through the
            // Include on the base map below.
            this.CreateMap<BackupPolicySelection, BackupSourceSelection>(MemberList.Destination);

            // A BasePolicySelection whose runtime type is BackupPolicySelection is mapped with the
            // derived map. MemberList.Destination validates that each BackupSourceSelection member
            // gets filled.
            this.CreateMap<BasePolicySelection, BackupSourceSelection>(MemberList.Destination)
                .Include<BackupPolicySelection, BackupSourceSelection>()
                .ForMember(
                    destinationMember => destinationMember.Type,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.SelectionType));
        }
    }
}
