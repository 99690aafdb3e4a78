/*
 * Builds one fixed sample body for the create-role request: a role named "Backup Operator" with
 * five permission flags set to true. The constructor hands its services to the base class, and
 * GetExample returns a new object on each call.
 */
using ManagementServer.Web.Common.Models.Roles;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Sample body for creating a role.
    /// </summary>
    public class CreateRoleRequestExample : OpenApiExampleProvider<CreateRoleRequest>
    {
        public CreateRoleRequestExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override CreateRoleRequest GetExample()
        {
            // Flags not set here keep their defaults. Unlike the Role response sample, this body
            // carries no RoleId or dates.
            return new CreateRoleRequest
            {
                RoleName = "Backup Operator",
                Description = "Creates, schedules and runs backups",
                ViewAgentsAndGroups = true,
                ViewBackupJobs = true,
                ViewJobHistory = true,
                EditBackupJobs = true,
                StartBackupJobs = true
            };
        }
    }
}
