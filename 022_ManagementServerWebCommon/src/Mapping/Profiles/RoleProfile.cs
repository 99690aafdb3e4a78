/*
 * Maps roles between the web model and the database entity in both directions.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Database.Model;
    using ManagementServer.Web.Common.Models.Roles;

    public class RoleProfile : Profile
    {
        public RoleProfile()
        {
            this.CreateMap<Role, Database.Model.role>()
                .ForMember(destinationMember => destinationMember.users, memberOptions => memberOptions.ExplicitExpansion());

            this.CreateMap<Database.Model.role, Role>();
        }
    }
}
