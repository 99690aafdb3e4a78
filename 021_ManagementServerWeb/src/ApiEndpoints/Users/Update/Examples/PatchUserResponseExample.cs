/*
 * Builds the sample 200 response for a user PATCH in the generated API docs.
 */
using ManagementServer.Web.Common.Models;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace ManagementServer.Web.ApiEndpoints.Users.Update.Examples
{
    public class PatchUserResponseExample : SwaggerExamples.OpenApiExampleProvider<User>
    {
        public PatchUserResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExamples.SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Unlike the request sample, this one also fills read-only account state such as the
        /// online flag, both failure counters and the full set of timestamps.
        /// </summary>
        public override User GetExample()
        {
            // Every timestamp takes the one shared value
            // SwaggerExampleQueryStringValuesProvider.DateTime, so the sample shows the same
            // instant throughout. ExtensionData adds an @odata.context entry built from
            // ApplicationBaseUrl that points at the single-entity form of the Users set in the
            // metadata.
            var rv = new User
            {
                UserId = 1,
                UserName = "admin",
                EmailAddress = "noreply@company.example",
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
                ExtensionData = new Dictionary<string, object>
                {
                    { "@odata.context", $"{ApplicationBaseUrl}/api/$metadata#Users/$entity" }
                }
            };

            return rv;
        }
    }
}
