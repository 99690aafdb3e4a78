/*
 * Turns a BackupSource into a tree-view node with validation turned off, and Type and other
 * members with the same name are copied by convention.
 */
using AutoMapper;

using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Razor.Models;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class BackupSourceProfile : Profile
    {
        /// <summary>
        /// Only System and Volume sources report children, so a NetworkShare source becomes a leaf,
        /// and every node starts unchecked.
        /// </summary>
        public BackupSourceProfile()
        {
            // Maps BackupSource -> TreeViewObjectViewModel
            CreateMap<BackupSource, TreeViewObjectViewModel>(MemberList.None)
                .ForMember(destinationMember => destinationMember.HasChildren,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Type == BackupSourceType.System || sourceMember.Type == BackupSourceType.Volume))
                .ForMember(destinationMember => destinationMember.Checked,
                    memberOptions => memberOptions.MapFrom(sourceMember => false));
        }
    }
}
