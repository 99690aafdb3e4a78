/*
 * Defines AutoMapper maps in both directions between the database user entity and the web User
 * model.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class UserProfile : Profile
    {
        public UserProfile()
        {
            // Reading a user never carries a password out, because UserPassword is always mapped
            // from null.
            CreateMap<user, Models.User>()
                .ForMember(destinationMember => destinationMember.UserPassword, memberOptions =>
                    memberOptions.MapFrom(sourceMember => (string) null));

            // In ProjectTo projections, groups is skipped unless the caller explicitly asks to
            // expand it.
            CreateMap<Models.User, user>()
                .ForMember(destinationMember => destinationMember.groups, memberOptions =>
                    memberOptions.ExplicitExpansion());
        }
    }
}
