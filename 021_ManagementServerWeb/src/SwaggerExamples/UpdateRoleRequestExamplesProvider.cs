/*
 * Returns a fixed UpdateRoleRequest sample: role 6, renamed role1, with a new description and both
 * the view-roles and edit-roles rights. GetExample uses none of the services handed to the base
 * constructor.
 */
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.Common.Models.Roles;

namespace ManagementServer.Web.SwaggerExamples
{
    public class UpdateRoleRequestExamplesProvider : OpenApiExampleProvider<UpdateRoleRequest>
    {
        public UpdateRoleRequestExamplesProvider(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override UpdateRoleRequest GetExample()
        {
            return new UpdateRoleRequest
            {
                RoleId = 6,
                RoleName = "role1",
                Description = "new description",
                EditRoles = true,
                ViewRoles = true
            };
        }
    }
}
