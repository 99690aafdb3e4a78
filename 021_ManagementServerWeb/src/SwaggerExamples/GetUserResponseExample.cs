/*
 * Supplies the OpenAPI example for a single-user response. GetExample returns one user whose date
 * fields all share the provider's DateTime. Unlike the collection examples, it uses no wrapper
 * type and places the OData context in ExtensionData. ApplicationBaseUrl comes from the base
 * class, which reads the current request.
 */
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using WebUser = ManagementServer.Web.Common.Models.User;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    ///  User get response swagger example.
    /// </summary>
    public class GetUserResponseExample : OpenApiExampleProvider<WebUser>
    {
        /// <summary>
        /// Only forwards to the base, which derives ApplicationBaseUrl from the live request.
        /// </summary>
        public GetUserResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override WebUser GetExample()
        {
            return new ()
            {
                UserId = 1,
                UserName = "admin",
                EmailAddress = string.Empty,
                Description = "Built-in Administrator",
                RoleId = 2,
                Enabled = true,
                PasswordQuestion = "Default password is 'admin'",
                IsApproved = true,
                IsOnline = false,
                IsLockedOut = false,
                FailedPasswordAttemptCount = 0,
                FailedPasswordAnswerAttemptCount = 0,
                Comments = string.Empty,
                AlertRangeDays = 30,
                CreationDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastActivityDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastLoginDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastPasswordChangedDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastLockedOutDate = SwaggerExampleQueryStringValuesProvider.DateTime,
                FailedPasswordAttemptWindowStart = SwaggerExampleQueryStringValuesProvider.DateTime,
                FailedPasswordAnswerAttemptWindowStart = SwaggerExampleQueryStringValuesProvider.DateTime,
                LastModified = SwaggerExampleQueryStringValuesProvider.DateTime,
                ExtensionData = new Dictionary<string, object> { { "@odata.context", $"{ApplicationBaseUrl}/api/$metadata#Users/$entity" } }
            };
        }
    }
}
