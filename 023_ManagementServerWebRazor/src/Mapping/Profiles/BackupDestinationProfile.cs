/*
 * Turns a BackupDestination into a tree-view node. MemberList.None turns off configuration
 * validation, so view-model members with no match keep their defaults without an error.
 */
using AutoMapper;

using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Razor.Models;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class BackupDestinationProfile : Profile
    {
        /// <summary>
        /// Every node starts unchecked and is typed as File whatever the source is, while
        /// HasChildren copies Expandable, so Expandable true gives an expandable node.
        /// </summary>
        public BackupDestinationProfile()
        {
            // Maps BackupDestination -> TreeViewObjectViewModel
            CreateMap<BackupDestination, TreeViewObjectViewModel>(MemberList.None)
                .ForMember(destinationMember => destinationMember.HasChildren,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Expandable))
                .ForMember(destinationMember => destinationMember.Checked,
                    memberOptions => memberOptions.MapFrom(sourceMember => false))
                .ForMember(destinationMember => destinationMember.Type,
                    memberOptions => memberOptions.MapFrom(sourceMember => BackupSourceType.File));
        }
    }
}
