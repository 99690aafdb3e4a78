/*
 * Unassigns an S3-compatible storage server from a user for DELETE
 * Users(key1)/AmazonS3CompatibleStorageServers(key2)/$ref. The code loads the user with assigned
 * servers and runs the storage-server permission validator. It finds the link or returns 404, and
 * enforces a rule that a server must keep at least one user able to edit it. Only then does it
 * remove the link and save. Key1 is the user id and key2 the storage server id.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Users.AmazonS3CompatibleStorageServers
{
    [ControllerName("Users")]
    public class DeleteReferenceToAmazonS3CompatibleStorageServersEndpoint : ODataEndpointBaseSync.WithRequest<long /* user id */, long /* storage server id */>.WithResponse<IActionResult>
    {
        private readonly AmazonS3CompatibleStorageServerRepository repository;
        private readonly ManagementServerDatabase database;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;

        public DeleteReferenceToAmazonS3CompatibleStorageServersEndpoint(ManagementServerDatabase database,
                                                                         AmazonS3CompatibleStorageServerRepository repository,
                                                                         ProblemDetailsFactory problemDetailsFactory,
                                                                         HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
        {
            this.database = database;
            this.repository = repository;
            this.problemDetailsFactory = problemDetailsFactory;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
        }

        [HttpDelete]
        [ODataRoute("Users({key1})/AmazonS3CompatibleStorageServers({key2})/$ref")]
        [ActionName("DeleteRefToAmazonS3CompatibleStorageServersFromUser")]
        [AuthorizeAnyRole("EditUsers")]
        [AuthorizeAnyRole("EditStorageServers")]
        [EnableSecureQuery()]
        [OpenApiOperation("DeleteReferenceForUserToAmazonS3CompatibleStorageServer")]
        [OpenApiTags("Users")]
        [RequiresValidModelState()]
        [ProducesStatus204NoContentResponse()]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse()]
        [ProducesStatus403UserForbiddenResponse()]
        [ProducesStatus404NotFoundResponse("The user, storage server, or relationship was not found.")]
        [ProducesStatus500InternalServerErrorResponse()]
        public override IActionResult Handle([FromODataUri] long key1, [FromODataUri] long key2)
        {
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // The user's servers are loaded eagerly because the relationship search and the Remove
            // below both use this collection.
            var user = database.users.Include(x => x.AmazonS3CompatibleStorageServers).SingleOrDefault(m => m.UserId == key1) ?? throw new UserNotFoundException(key1);
            var storageServer = repository.Get(key2);
            // The permission check for server key2 runs before any relationship lookup or change
            // is made.
            httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission(key2);

            // Only the user's own assignments are searched, so a server that exists but is not
            // assigned to this user gives the 404 below.
            var storageServersToRemove = user.AmazonS3CompatibleStorageServers.SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == key2);
            if (storageServersToRemove == null)
            {
                throw new Hellang.Middleware.ProblemDetails.ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, 404, detail: "The relationship was not found."));
            }

            // The last-editor rule applies only when no user at all has a role with
            // AccessAllStorageServers.
            if (!database.users.Any(x => x.role.AccessAllStorageServers))
            {
                // The removal is then allowed only if some other user is assigned to the same
                // server and has a role with EditStorageServers. Example: server 7 is assigned to
                // users 3 and 5, and only user 5's role can edit storage servers. Unlinking user 3
                // passes because user 5 remains, while unlinking user 5 returns 400.
                if (!database.users.Any(x => x.UserId != user.UserId && x.AmazonS3CompatibleStorageServers.Any(y => y.AmazonS3CompatibleStorageServerId == key2) && x.role.EditStorageServers))
                {
                    throw new Hellang.Middleware.ProblemDetails.ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, 400, detail: "At least one user with access to the Amazon S3 compatible storage server is required."));
                }
            }

            // Removing from the navigation collection deletes the link only; the server and user
            // records remain.
            user.AmazonS3CompatibleStorageServers.Remove(storageServersToRemove);
            database.SaveChanges();

            return NoContent();
        }
    }
}
