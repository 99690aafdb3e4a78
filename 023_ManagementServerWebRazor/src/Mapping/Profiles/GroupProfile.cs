using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Razor.Models.Groups;
using AutoMapper;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    internal class GroupProfile : Profile
    {
        public GroupProfile()
        {
            // Source members must all map; equality in GroupViewModel depends on GroupId being
            // copied.
            CreateMap<Group, GroupViewModel>(MemberList.Source);
        }
    }
}
