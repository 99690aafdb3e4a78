using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Maps "group_notes" database model objects to <see cref="GroupNote"/>.
    /// </summary>
    public class GroupNoteProfile : Profile
    {
        /// <summary>
        /// Both directions are plain name-matched maps, so a property added to one type must exist
        /// on the other or configuration validation fails.
        /// </summary>
        public GroupNoteProfile()
        {
            // Model to business logic object
            CreateMap<group_notes, Models.GroupNote>();

            // Business logic object to model
            CreateMap<Models.GroupNote, group_notes>();
        }
    }
}
