/*
 * Turns a BackupSourceSelection into a tree-view node. Type is ignored, so the node keeps its
 * default Type.
 */
using AutoMapper;

using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Razor.Models;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class BackupSourceSelectionProfile : Profile
    {
        /// <summary>
        /// The source Type is cast to BackupSourceType and compared by underlying value. Only
        /// NetworkShare gives Checked true, and any other value gives false.
        /// </summary>
        public BackupSourceSelectionProfile()
        {
            // Maps BackupSourceSelection -> TreeViewObjectViewModel
            CreateMap<BackupSourceSelection, TreeViewObjectViewModel>()
                .ForMember(destinationMember => destinationMember.Type,
                    memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Checked,
                    memberOptions => memberOptions.MapFrom(sourceMember => (BackupSourceType)sourceMember.Type == BackupSourceType.NetworkShare ? true : false));
        }
    }
}
