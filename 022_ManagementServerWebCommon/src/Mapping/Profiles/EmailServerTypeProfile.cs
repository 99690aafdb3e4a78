using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Maps "email_server_types" database model objects to <see cref="EmailServerType"/>.
    /// </summary>
    public class EmailServerTypeProfile : Profile
    {
        /// <summary>
        /// Read-only lookup map by matching property names; there is no reverse map.
        /// </summary>
        public EmailServerTypeProfile()
        {
            // Model to business logic object
            CreateMap<email_server_types, Models.EmailServerType>();
        }
    }
}
