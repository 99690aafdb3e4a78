/*
 * Removes a user's link to a storage server group, with both keys taken from the route. The
 * handler loads the user with its links and confirms through the backup server's API that the
 * group exists. It checks that the caller may manage the group, then finds the matching link.
 * Before deleting, it makes sure someone can still administer groups on that storage server, and
 * then it saves. A missing user throws UserNotFoundException. An unknown or inaccessible group
 * returns a 400 validation problem. A missing link throws a 404 problem, and breaking the
 * administrator rule throws a 400 problem.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Users.StorageServerGroups
{
    [ControllerName("Users")]
    public class DeleteReferenceToStorageServerGroupsEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<IActionResult>
    {
        private readonly IStorageServerRepository storageServerRepository;
        private readonly StorageServerGroupRepository storageServerGroupRepository;
        private readonly ManagementServerDatabase database;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly UserService userService;

        public DeleteReferenceToStorageServerGroupsEndpoint(IStorageServerRepository storageServerRepository, StorageServerGroupRepository storageServerGroupRepository, ManagementServerDatabase database, ProblemDetailsFactory problemDetailsFactory, UserService userService)
        {
            this.storageServerRepository = storageServerRepository;
            this.storageServerGroupRepository = storageServerGroupRepository;
            this.database = database;
            this.problemDetailsFactory = problemDetailsFactory;
            this.userService = userService;
        }

        // DELETE: /api/Users/1/StorageServerGroups/1/$ref
        [HttpDelete]
        [ODataRoute("Users({key1})/StorageServerGroups({key2})/$ref")]
        [ActionName("DeleteRefToStorageServerGroupsFromUser")]
        [AuthorizeAnyRole("EditUsers")]
        [AuthorizeAnyRole("EditStorageServerGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("DeleteReferenceForUserToStorageServerGroup")]
        [OpenApiTags("Users")]
        [RequiresValidModelState]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The user, storage server group, or relationship was not found.")]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromODataUri] long key1, [FromODataUri] long key2)
        {
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // The links are loaded up front so the matching one can be found and removed from the
            // tracked collection.
            var user = database.users.Include(x => x.StorageServerGroups).SingleOrDefault(m => m.UserId == key1);
            if (user == null)
            {
                throw new UserNotFoundException(key1);
            }

            var storageServer = storageServerRepository.GetStorageServer();
            var storageServerCommunication = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);
            // key2 is checked against the backup server first. An id the server does not know
            // therefore fails with 400, even when a link row with that id exists locally.
            var storageServerGroup = storageServerCommunication.GetGroup(key: key2);
            if (storageServerGroup == null)
            {
                ModelState.AddModelError(string.Empty, $"Storage server group with id '{key2}' wasn't found on the storage server.");
                return ValidationProblem(ModelState);
            }

            // The access check comes before the link lookup, so a group the caller cannot manage
            // gives 400 whether or not this user is linked to it.
            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, storageServerGroup.GroupId))
            {
                ModelState.AddModelError(string.Empty, $"You are not authorized to delete the storage server group '{storageServerGroup.GroupId}' from the user.");
                return ValidationProblem(ModelState);
            }

            // The link is matched on storage server id and key2; SingleOrDefault throws if that
            // pair appears twice.
            var userStorageServerGroupsRelationship = user.StorageServerGroups.SingleOrDefault(x => x.StorageServerId == storageServer.StorageServerId && x.GroupId == key2);
            if (userStorageServerGroupsRelationship == null)
            {
                throw new Hellang.Middleware.ProblemDetails.ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, statusCode: StatusCodes.Status404NotFound, detail: "The relationship was not found."));
            }

            // If any user's role grants access to all storage server groups, the removal goes
            // ahead without the next check. That search includes the user being edited.
            var hasUsersWithHierarchyAccess = database.users.Any(x => x.role.AccessAllStorageServerGroups);
            if (!hasUsersWithHierarchyAccess)
            {
                // Otherwise another user, not this one, must hold a link to some group on the same
                // storage server (not necessarily key2) and have a role with
                // EditStorageServerGroups. For example, with two users where only the edited one
                // has such a link, the request fails with 400.
                var hasUserWithEditPermissionHierarchyAccess = database.users.Any(x => x.UserId != user.UserId && x.StorageServerGroups.Any(y => y.StorageServerId == storageServer.StorageServerId) && x.role.EditStorageServerGroups);
                if (!hasUserWithEditPermissionHierarchyAccess)
                {
                    throw new Hellang.Middleware.ProblemDetails.ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, statusCode: StatusCodes.Status400BadRequest, detail: "At least one user with access to the storage server group is required."));
                }
            }

            // The removal goes through the tracked collection and reaches the database only at
            // SaveChanges; success answers 204.
            user.StorageServerGroups.Remove(userStorageServerGroupsRelationship);

            database.SaveChanges();

            return NoContent();
        }
    }
}
