/*
 * Maps the group database entity to three group view models. Only the edit model needs a custom
 * rule, which flattens the group's users into a sequence of their UserId values.
 */
using System.Linq;

using AutoMapper;

using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Groups;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class GroupProfile : Profile
    {
        public GroupProfile()
        {
            CreateMap<group, GroupViewModel>();
            CreateMap<group, ParentGroupViewModel>();

            CreateMap<group, EditGroupViewModel>()
                .ForMember(destinationMember => destinationMember.UserIds,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.users.Select(x => x.UserId)));
        }
    }
}
