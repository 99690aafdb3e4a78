namespace ManagementServer.Web.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Database.Model;
    using ManagementServer.Service.BLL.Models;

    /// <summary>
    /// AutoMapper profile for the <see cref="StorageServerGroup"/> class.
    /// </summary>
    public class UserStorageServerGroupProfile : Profile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserStorageServerGroupProfile"/> class.
        /// </summary>
        public UserStorageServerGroupProfile()
        {
            // Maps purely by convention, so every StorageServerGroup member needs a matching
            // user_storage_server_groups member or must be configured here.
            CreateMap<user_storage_server_groups, StorageServerGroup>();
        }
    }
}
