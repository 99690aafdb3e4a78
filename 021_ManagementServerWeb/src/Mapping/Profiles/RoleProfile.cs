/*
 * Maps role data: a create request into the database role entity, that entity into delete and view
 * models, and both service and web roles into the base role view model.
 */
using AutoMapper;

namespace ManagementServer.Web.Mapping.Profiles {
    public class RoleProfile : Profile {

        public RoleProfile() {
            CreateMap<Common.Models.Roles.CreateRoleRequest, Database.Model.role>();
            CreateMap<Database.Model.role, Common.Models.Roles.DeleteRoleViewModel>();
            CreateMap<Database.Model.role, Common.Models.Roles.RoleViewModel>();
            CreateMap<Service.BLL.Role, Common.Models.Roles.BaseRoleViewModel>();
            CreateMap<Common.Models.Roles.Role, Common.Models.Roles.BaseRoleViewModel>();
        }
    }
}
