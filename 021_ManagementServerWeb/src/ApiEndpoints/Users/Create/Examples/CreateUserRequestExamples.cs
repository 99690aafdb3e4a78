/*
 * Supplies four named request bodies for the create-user operation's OpenAPI documentation,
 * attached through the OpenApiRequestExample attribute on that endpoint. Each sets the same name,
 * password, address, role 1 and forced password change. Three of them add one optional id list,
 * each holding ids 1, 2 and 3, so every list is shown on its own.
 */
namespace ManagementServer.Web.ApiEndpoints.Users.Create.Examples
{
    using System.Collections.Generic;
    using ManagementServer.Web.Common.Models.Users;
    using ManagementServer.Web.Swagger;
    using ManagementServer.Web.SwaggerExamples;
    using Microsoft.AspNetCore.Http;

    /// <summary>
    /// Builds its examples on the shared multiple-example base, which receives the HTTP context
    /// accessor and the query string value provider.
    /// </summary>
    public class CreateUserRequestExamples : MultipleExamplesProvider<CreateUserRequest>
    {
        public CreateUserRequestExamples(
            IHttpContextAccessor httpContextAccessor,
            SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider
        ) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        { }

        /// <summary>
        /// Examples are yielded lazily, in the order listed here.
        /// </summary>
        public override IEnumerable<IOpenApiExample<CreateUserRequest>> GetExamples()
        {
            // Minimal body: no id list is set, so the endpoint skips every extra role and per-id
            // check.
            yield return new OpenApiExample<CreateUserRequest>(
                "User",
                new CreateUserRequest
                {
                    UserName = "user name",
                    Password = "password",
                    EmailAddress = "noreply@company.example",
                    RequireSetPasswordOnNextLogin = true,
                    RoleId = 1
                }
            );

            // Setting GroupIds requires the caller to hold the EditGroups role, and each id must
            // pass the group accessibility check.
            yield return new OpenApiExample<CreateUserRequest>(
                "User with groups",
                new CreateUserRequest
                {
                    UserName = "user name",
                    Password = "password",
                    EmailAddress = "noreply@company.example",
                    RequireSetPasswordOnNextLogin = true,
                    RoleId = 1,
                    GroupIds = new long[] { 1, 2, 3 }
                }
            );

            // A non-empty StorageServerGroupIds requires the EditStorageServerGroups role and an
            // existing storage server, on which every group id is then looked up.
            yield return new OpenApiExample<CreateUserRequest>(
                "User with storage server groups",
                new CreateUserRequest
                {
                    UserName = "user name",
                    Password = "password",
                    EmailAddress = "noreply@company.example",
                    RequireSetPasswordOnNextLogin = true,
                    RoleId = 1,
                    StorageServerGroupIds = new long[] { 1, 2, 3 }
                }
            );

            // Requires the EditStorageServers role, and each listed Amazon S3 compatible server
            // must be accessible to the caller.
            yield return new OpenApiExample<CreateUserRequest>(
                "User with storage servers",
                new CreateUserRequest
                {
                    UserName = "user name",
                    Password = "password",
                    EmailAddress = "noreply@company.example",
                    RequireSetPasswordOnNextLogin = true,
                    RoleId = 1,
                    AmazonS3CompatibleStorageServerIds = new long [] { 1, 2, 3 }
                }
            );
        }
    }
}
