using System.Linq;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Users;

namespace ManagementServer.Web.Mapping.Profiles
{
    /// <summary>
    /// The MVC user pages' models (details, edit, delete) from the stored user: members of the same
    /// name, the role's name, the group ids. The stored password hash and the confirmation are
    /// never filled in.
    /// </summary>
    public class UserPageProfile : Profile
    {
        public UserPageProfile()
        {
            CreateMap<role, UserRoleViewModel>();

            CreateMap<user, UserDetailsViewModel>();

            CreateMap<user, EditUserViewModel>()
                .ForMember(destinationMember => destinationMember.UserPassword, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.ConfirmPassword, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.GroupIds, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.groups.Select(x => x.GroupId).ToList()));

            CreateMap<user, DeleteUserViewModel>();
        }
    }
}
