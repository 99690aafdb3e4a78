/*
 * Builds the sample PATCH body for a user in the generated API docs. It sets the fields the update
 * endpoint lists as editable, plus RoleId, which only callers holding EditRoles may change.
 * Password, account counters and timestamps are left out of it.
 */
using ManagementServer.Web.Common.Models;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Users.Update.Examples
{
    internal class PatchUserRequestExample : SwaggerExamples.OpenApiExampleProvider<User>
    {
        public PatchUserRequestExample(IHttpContextAccessor httpContextAccessor, SwaggerExamples.SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override User GetExample()
        {
            var rv = new User
            {
                UserId = 1,
                UserName = "admin",
                EmailAddress = "noreply@company.example",
                Description = "Built-in Administrator",
                RoleId = 2,
                Enabled = true,
                IsApproved = true,
                IsLockedOut = false,
                Comments = string.Empty,
                AlertRangeDays = 30
            };

            return rv;
        }
    }
}
