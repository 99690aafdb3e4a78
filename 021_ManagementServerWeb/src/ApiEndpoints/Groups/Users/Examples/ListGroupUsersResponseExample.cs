/*
 * Supplies the OpenAPI sample for listing a group's users: one user record inside the users OData
 * wrapper that is nested in GetUsersResponseExample and brought in by the static using. The
 * wrapper's context URL is built from the application base URL.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.SwaggerExamples;
using static ManagementServer.Web.SwaggerExamples.GetUsersResponseExample;
using Microsoft.AspNetCore.Http;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Users.Examples
{
    public class ListGroupUsersResponseExample : OpenApiExampleProvider<ODataValueWithUsersContext<IQueryable<User>>>
    {
        public ListGroupUsersResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataValueWithUsersContext<IQueryable<User>> GetExample()
        {
            // Passing ApplicationBaseUrl lets the wrapper build an @odata.context URL that matches
            // the host serving the documentation.
            var responseExample = new ODataValueWithUsersContext<IQueryable<User>>(ApplicationBaseUrl)
            {
                Value = new[]
                    {
                        new User
                        {
                            // All timestamp fields below share
                            // SwaggerExampleQueryStringValuesProvider.DateTime, so every date in
                            // the sample shows the same value.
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
                            NumberOfAgents = 0,
                        }
                    }.AsQueryable(),
            };
            return responseExample;
        }
    }
}
