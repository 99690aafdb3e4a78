/*
 * Registers a one-way map from user_storage_server_groups rows to the business-layer
 * StorageServerGroup, using name conventions only.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class UserStorageServerGroupProfile : Profile
    {
        public UserStorageServerGroupProfile()
        {
            CreateMap<user_storage_server_groups, StorageServerGroup>();
        }
    }
}
