/*
 * Removes the link between a group and a user when a client DELETEs Groups(key1)/Users(key2)/$ref.
 * Key1 is the group id and key2 the user id. The group is loaded with its users, and the caller's
 * access to the group is checked. The user is then looked up only among that group's members, and
 * removing it from the collection deletes just the relationship when saved.
 */
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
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
using ProblemDetailsFactory = Microsoft.AspNetCore.Mvc.Infrastructure.ProblemDetailsFactory;

namespace ManagementServer.Web.ApiEndpoints.Groups.Users
{
    [ControllerName("Groups")]
    public class DeleteReferenceToUsersEndpoint : ODataEndpointBaseSync.WithRequest<long /* group id */, long /* user id */>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly UserService userService;

        public DeleteReferenceToUsersEndpoint(ManagementServerDatabase database, ProblemDetailsFactory problemDetailsFactory, UserService userService)
        {
            this.database = database;
            this.problemDetailsFactory = problemDetailsFactory;
            this.userService = userService;
        }

        [HttpDelete]
        [ODataRoute("Groups({key1})/Users({key2})/$ref")]
        [ActionName("DeleteRefToUsersFromGroup")]
        [AuthorizeAnyRole("EditGroups")]
        [AuthorizeAnyRole("EditUsers")]
        [EnableSecureQuery()]
        [OpenApiOperation("DeleteReferenceForGroupToUser")]
        [OpenApiTags("Groups")]
        [RequiresValidModelState()]
        [ProducesStatus204NoContentResponse()]
        [ProducesStatus401UnathorizedResponse()]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse()]
        [ProducesStatus403UserForbiddenResponse()]
        [ProducesStatus404NotFoundResponse("The group, user, or relationship was not found.")]
        [ProducesStatus500InternalServerErrorResponse()]
        public override IActionResult Handle([FromODataUri] long key1, [FromODataUri] long key2)
        {
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // Loading the group's users eagerly is required because the relationship lookup and
            // the Remove below run against this in-memory collection.
            var group = database.groups.Include(x => x.users).SingleOrDefault(m => m.GroupId == key1) ?? throw new GroupIdNotFoundException(key1);

            // The access check comes after the group lookup, so an unknown group gives not-found
            // rather than 403.
            if (!userService.IsGroupAccessible(key1))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status403Forbidden, detail: $"You are not authorized to add the group with id '{key1}' to the user."));
            }

            // Searching only the group's members means an unknown user id and a user outside the
            // group both end in the same 404 "relationship not found".
            var users = group.users.SingleOrDefault(x => x.UserId == key2) ??
                        throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status404NotFound, detail: "The relationship was not found."));

            // Removing from the navigation collection drops the link only; the user record stays
            // in the database.
            group.users.Remove(users);
            database.SaveChanges();

            return NoContent();
        }
    }
}
