/*
 * Maps the service-layer StorageServerGroup, reached through the modelCommon alias, to its view
 * model, and validation checks that every source member is mapped.
 */
using ManagementServer.Web.Razor.Models.StorageServerGroups;
using AutoMapper;
using modelCommon = ManagementServer.Service.BLL.Models;

namespace ManagementServer.Web.Razor.Mapping.Profiles
{
    public class StorageServerGroupProfile : Profile
    {
        public StorageServerGroupProfile()
        {
            // Bind StorageServerGroup -> StorageServerGroupViewModel
            CreateMap<modelCommon.StorageServerGroup, StorageServerGroupViewModel>(MemberList.Source);
        }
    }
}
