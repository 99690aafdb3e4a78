/*
 * Produces the sample 201 body shown for the create-user operation. It matches the defaults the
 * endpoint writes: enabled, AlertRangeDays 30, and empty description and comments.
 */
namespace ManagementServer.Web.ApiEndpoints.Users.Create.Examples
{
    using System.Collections.Generic;
    using ManagementServer.Web.Common.Models;
    using ManagementServer.Web.Swagger;
    using ManagementServer.Web.SwaggerExamples;
    using Microsoft.AspNetCore.Http;

    /// <summary>
    /// Single-example provider for the User API model returned by the create-user endpoint.
    /// </summary>
    public class CreateUserResponseExample : OpenApiExampleProvider<User>
    {
        public CreateUserResponseExample(
            IHttpContextAccessor httpContextAccessor,
            SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider
        ) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        { }

        /// <summary>
        /// Every timestamp uses the one value from SwaggerExampleQueryStringValuesProvider.DateTime
        /// and every failure counter is zero. RoleId 1 matches the role in the request examples.
        /// </summary>
        public override User GetExample()
        {
            // The @odata.context entry goes through ExtensionData and is built from
            // ApplicationBaseUrl plus the /api/$metadata#Users/$entity path, the form a
            // single-entity OData response carries.
            return new User
            {
                AlertRangeDays = 30,
                Comments = string.Empty,
                CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                Description = string.Empty,
                EmailAddress = "noreply@company.example",
                Enabled = true,
                FailedPasswordAnswerAttemptCount = 0,
                FailedPasswordAnswerAttemptWindowStart = SwaggerExampleQueryStringValuesProvider.DateTime,
                FailedPasswordAttemptCount = 0,
                FailedPasswordAttemptWindowStart = SwaggerExampleQueryStringValuesProvider.DateTime,
                IsApproved = true,
                IsOnline = false,
                LastActivityDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastLockedOutDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastLoginDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastModified = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastPasswordChangedDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                PasswordQuestion = string.Empty,
                PasswordAnswer = null,
                RoleId = 1,
                UserId = 2,
                UserName = "user name",
                ExtensionData = new Dictionary<string, object>
                {
                    ["@odata.context"] = $"{ApplicationBaseUrl}/api/$metadata#Users/$entity"
                }
            };
        }
    }
}
