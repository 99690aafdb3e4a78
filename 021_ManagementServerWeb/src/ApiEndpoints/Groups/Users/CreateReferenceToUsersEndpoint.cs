/*
 * Links an existing user to an existing group when a client POSTs an OData $ref to
 * Groups(key)/Users. The group comes from the route key and the user id from the URI in the
 * request body. Both are loaded before the caller's access to the group is checked, so a missing
 * group or user is reported ahead of a 403. After the access check, the 409 duplicate check runs
 * and the link is added on the user's side and saved. Errors other than validation leave the
 * method as exceptions that become problem-details responses.
 */
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Users
{
    [ControllerName("Groups")]
    public class CreateReferenceToUsersEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataId>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly UserService userService;

        public CreateReferenceToUsersEndpoint(ManagementServerDatabase database, ProblemDetailsFactory problemDetailsFactory, UserService userService)
        {
            this.database = database;
            this.userService = userService;
            this.problemDetailsFactory = problemDetailsFactory;
        }

        [HttpPost]
        [ODataRoute("Groups({key})/Users/$ref")]
        [ActionName("CreateRefToUserFromGroup")]
        [AuthorizeAnyRole("EditUsers")]
        [AuthorizeAnyRole("EditGroups")]
        [EnableSecureQuery()]
        [OpenApiOperation("CreateReferenceForGroupToUser")]
        [OpenApiTags("Groups")]
        [OpenApiRequestExample(typeof(ODataId), typeof(Examples.CreateReferenceToUserRequestExample))]
        [ConsumesJson()]
        [RequiresValidModelState()]
        [ProducesStatus204NoContentResponse()]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse()]
        [ProducesStatus403UserForbiddenResponse()]
        [ProducesStatus401UnathorizedResponse()]
        [ProducesStatus404NotFoundResponse("The group or user was not found.")]
        [ProducesStatus409ConflictWithExistingRelationshipResponse()]
        [ProducesStatus500InternalServerErrorResponse()]
        public override IActionResult Handle([FromODataUri] long key, [FromBody] ODataId link)
        {
            // A body that failed binding or validation, such as a missing or malformed @odata.id,
            // returns a 400 built from ModelState before any database access.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            var group = database.groups.SingleOrDefault(m => m.GroupId == key) ?? throw new GroupIdNotFoundException(key);
            // Parses the user key out of the @odata.id URI in the body; for the documented example
            // ending in Users(2) the id is 2.
            var userId = Request.GetKeyValue<long>(link.Value);
            // Loading the user's groups eagerly lets the duplicate check and the Add below work on
            // the real membership list.
            var user = database.users.Include(x => x.groups).SingleOrDefault(x => x.UserId == userId) ?? throw new UserNotFoundException(userId);

            // The check is made on the group id only, after both lookups, so an unknown id never
            // reveals a 403.
            if (!userService.IsGroupAccessible(key))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status403Forbidden, detail: $"You are not authorized to add the group with id '{key}' to the user."));
            }

            // An existing link returns 409 instead of adding the same group twice to the user's
            // collection.
            if (user.groups.Any(x => x.GroupId == key))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status409Conflict, detail: "The relationship already exists."));
            }

            // Adding to the navigation collection records the link, and SaveChanges writes it;
            // neither entity itself is changed.
            user.groups.Add(group);
            database.SaveChanges();

            return NoContent();
        }
    }
}
