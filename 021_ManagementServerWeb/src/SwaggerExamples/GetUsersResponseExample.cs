/*
 * Supplies the OpenAPI example for a user collection response. GetExample builds a one-element
 * user array and turns it into an IQueryable. It wraps that in the nested
 * ODataValueWithUsersContext, whose constructor derives the "@odata.context" URL from the
 * request-based ApplicationBaseUrl. The nested wrapper follows the same pattern as the standalone
 * roles and jobs wrappers.
 */
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System.Linq;
using WebUser = ManagementServer.Web.Common.Models.User;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    ///  Users response swagger example.
    /// </summary>
    public class GetUsersResponseExample : OpenApiExampleProvider<GetUsersResponseExample.ODataValueWithUsersContext<IQueryable<WebUser>>>
    {
        /// <summary>
        /// Only forwards to the base, which reads the current request to build ApplicationBaseUrl.
        /// </summary>
        public GetUsersResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// The return type must spell out the nested generic wrapper exactly as given in the base
        /// class's type argument.
        /// </summary>
        public override ODataValueWithUsersContext<IQueryable<WebUser>> GetExample()
        {
            // Calls the nested wrapper constructor, which sets the collection context from
            // ApplicationBaseUrl.
            return new (ApplicationBaseUrl)
            {
                Value = new WebUser[]
                {
                    new WebUser()
                    {
                        // Carries the same values as the single-user example, plus NumberOfAgents
                        // and NumberOfCloudStorageAccounts, which only this list example sets.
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
                        NumberOfAgents = 1,
                        NumberOfCloudStorageAccounts = 0
                    }
                }.AsQueryable()
            };
        }

        /// <summary>
        /// ODataValue&lt;T&gt; supplies the Value payload, and this subclass adds the serialized
        /// context property beside it.
        /// </summary>
        public class ODataValueWithUsersContext<T> : ODataValue<T>
        {
            /// <summary>
            /// Takes the base URL as a plain string, so it does not depend on the HTTP context
            /// itself.
            /// </summary>
            public ODataValueWithUsersContext(string applicationBaseUrl)
            {
                ODataContext = applicationBaseUrl + "/api/$metadata#Users";
            }

            /// <summary>
            /// OData context.
            /// </summary>
            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }
    }
}
