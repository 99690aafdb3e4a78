/*
 * Maps the database group entity to the web Group model and back, and also between those two and
 * the service-layer Group. The forward map keeps its collection members out of queryable
 * projections unless a caller asks for them. The other maps match members purely by name. An extra
 * map turns a Group into an EditGroupRequest by copying GroupName into Name.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Common.Models.Groups;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Maps <see cref="group"/> database model objects to <see cref="Group"/>.
    /// </summary>
    public class GroupProfile : Profile
    {
        /// <summary>
        /// ExtensionData has no source member and is ignored so that the configuration still
        /// validates.
        /// </summary>
        public GroupProfile()
        {
            // Model to business logic object
            CreateMap<group, Models.Group>()
                .ForMember(destinationMember => destinationMember.ExtensionData,
                    memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.Users,
                    memberOptions =>
                    {
                        // ExplicitExpansion affects ProjectTo queries only: Users is left out of
                        // the generated projection unless the caller names it among the members to
                        // expand, so a plain group query does not load its users.
                        memberOptions.ExplicitExpansion();
                        memberOptions.MapFrom(sourceMember => sourceMember.users);
                    })
                .ForMember(destinationMember => destinationMember.Notes,
                    memberOptions =>
                    {
                        // Same rule for Notes, which is filled from the group_notes navigation
                        // only when it is expanded explicitly.
                        memberOptions.ExplicitExpansion();
                        memberOptions.MapFrom(sourceMember => sourceMember.group_notes);
                    })
                .ForMember(destinationMember => destinationMember.BackupClientSetupInstallers,
                    memberOptions =>
                    {
                        // Installers are likewise projected only on request.
                        memberOptions.ExplicitExpansion();
                        memberOptions.MapFrom(sourceMember => sourceMember.BackupClientSetupInstallers);
                    });

            // Business logic object to model
            CreateMap<Models.Group, group>();

            // These four maps have no member configuration, so the ExtensionData ignore and the
            // expansion rules above do not apply to them.
            CreateMap<group, Service.BLL.Group>();
            CreateMap<Service.BLL.Group, group>();
            CreateMap<Models.Group, Service.BLL.Group>();
            CreateMap<Service.BLL.Group, Models.Group>();

            // Old to new model conversion
            CreateMap<Models.Group, EditGroupRequest>()
                .ForMember(destinationMember => destinationMember.Name,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.GroupName));
        }
    }
}
