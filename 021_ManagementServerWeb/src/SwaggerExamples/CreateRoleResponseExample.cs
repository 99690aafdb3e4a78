/*
 * Builds the sample Role that the create-role operation returns. It repeats the request sample's
 * name, description and five permission flags, and adds the id and timestamps a returned role
 * carries. The constructor hands its services to the base class, and GetExample builds a new Role
 * per call.
 */
using ManagementServer.Web.Common.Models.Roles;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Sample role as the API returns it.
    /// </summary>
    public class CreateRoleResponseExample : OpenApiExampleProvider<Role>
    {
        public CreateRoleResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override Role GetExample()
        {
            // CreationDate and LastModified both read
            // SwaggerExampleQueryStringValuesProvider.DateTime, so the two timestamps come from
            // the same source.
            return new Role
            {
                RoleId = 3,
                RoleName = "Backup Operator",
                Description = "Creates, schedules and runs backups",
                ViewAgentsAndGroups = true,
                ViewBackupJobs = true,
                ViewJobHistory = true,
                EditBackupJobs = true,
                StartBackupJobs = true,
                CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastModified = SwaggerExampleQueryStringValuesProvider.DateTime
            };
        }
    }
}
