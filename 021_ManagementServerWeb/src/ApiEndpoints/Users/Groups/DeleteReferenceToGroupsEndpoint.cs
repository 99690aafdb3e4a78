/*
 * Removes the link between a user and one group through an OData $ref DELETE on
 * Users(key1)/Groups(key2). After the model-state check it loads the user with its groups. It
 * refuses with 403 a group the caller cannot reach, and answers 404 when the group is not among
 * the user's groups. Unlike the create endpoint, it does not look the group up in the groups
 * table. An unknown group id therefore reaches the access check and then fails as a missing
 * relationship.
 */
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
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
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;
using ProblemDetailsFactory = Microsoft.AspNetCore.Mvc.Infrastructure.ProblemDetailsFactory;

namespace ManagementServer.Web.ApiEndpoints.Users.Groups
{
    [ControllerName("Users")]
    public class DeleteReferenceToGroupsEndpoint : ODataEndpointBaseSync.WithRequest<long /* user id */, long /* group id */>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly UserService userService;

        public DeleteReferenceToGroupsEndpoint(ManagementServerDatabase database, ProblemDetailsFactory problemDetailsFactory, UserService userService)
        {
            this.database = database;
            this.problemDetailsFactory = problemDetailsFactory;
            this.userService = userService;
        }

        [HttpDelete]
        [ODataRoute("Users({key1})/Groups({key2})/$ref")]
        [ActionName("DeleteRefToGroupsFromUser")]
        [AuthorizeAnyRole("EditUsers")]
        [AuthorizeAnyRole("EditGroups")]
        [EnableSecureQuery()]
        [OpenApiOperation("DeleteReferenceForUserToGroup")]
        [OpenApiTags("Users")]
        [RequiresValidModelState()]
        [ProducesStatus204NoContentResponse()]
        [ProducesStatus401UnathorizedResponse()]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse()]
        [ProducesStatus403UserForbiddenResponse()]
        [ProducesStatus404NotFoundResponse("The user, group, or relationship was not found.")]
        [ProducesStatus500InternalServerErrorResponse()]
        public override IActionResult Handle([FromODataUri] long key1, [FromODataUri] long key2)
        {
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // Include loads the groups with the user, so the relationship is found in memory below
            // without a second query.
            var user = database.users.Include(x => x.groups).SingleOrDefault(m => m.UserId == key1) ?? throw new UserNotFoundException(key1);

            // The access check runs before the relationship lookup, so an inaccessible group gives
            // 403 whether or not it is linked.
            if (!userService.IsGroupAccessible(key2))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status403Forbidden, detail: $"You are not authorized to remove the group with id '{key2}' from the user."));
            }

            // Only a group already linked to this user matches; anything else becomes 404 with its
            // own detail text.
            var group = user.groups.SingleOrDefault(x => x.GroupId == key2) ??
                        throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status404NotFound, detail: "The relationship was not found."));

            // Removes the group from the user's collection only; the group entity itself is not
            // passed to a Remove on database.groups.
            user.groups.Remove(group);
            database.SaveChanges();

            return NoContent();
        }
    }
}
