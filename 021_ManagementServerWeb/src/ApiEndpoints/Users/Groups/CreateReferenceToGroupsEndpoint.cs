/*
 * Links an existing group to a user, as an OData $ref POST whose body names the group by its URL.
 * The checks run in a fixed order. Invalid model state gives a validation problem, an unknown user
 * or group throws its not-found exception, a group the caller cannot reach gives 403, and an
 * existing link gives 409. Only then is the group added to the user's groups and saved. Because
 * existence is checked before access, an unknown group id fails as not found whatever the caller
 * may reach.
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
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Users.Groups
{
    [ControllerName("Users")]
    public class CreateReferenceToGroupsEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataId>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly ProblemDetailsFactory problemDetailsFactory;
        private readonly UserService userService;

        public CreateReferenceToGroupsEndpoint(ManagementServerDatabase database, ProblemDetailsFactory problemDetailsFactory, UserService userService)
        {
            this.database = database;
            this.userService = userService;
            this.problemDetailsFactory = problemDetailsFactory;
        }

        [HttpPost]
        [ODataRoute("Users({key})/Groups/$ref")]
        [ActionName("CreateRefToGroupFromUser")]
        [AuthorizeAnyRole("EditUsers")]
        [AuthorizeAnyRole("EditGroups")]
        [EnableSecureQuery()]
        [OpenApiOperation("CreateReferenceForUserToGroup")]
        [OpenApiTags("Users")]
        [ConsumesJson()]
        [RequiresValidModelState()]
        [ProducesStatus204NoContentResponse()]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse()]
        [ProducesStatus403UserForbiddenResponse()]
        [ProducesStatus401UnathorizedResponse()]
        [ProducesStatus404NotFoundResponse("The user or group was not found.")]
        [ProducesStatus409ConflictWithExistingRelationshipResponse()]
        [ProducesStatus500InternalServerErrorResponse()]
        public override IActionResult Handle([FromODataUri] long key, [FromBody] ODataId link)
        {
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // Include loads the user's groups in the same query, so the duplicate check and the
            // Add below work on the loaded collection.
            var user = database.users.Include(x => x.groups).SingleOrDefault(x => x.UserId == key) ?? throw new UserNotFoundException(key);
            // Reads the group's key out of the @odata.id link in the body.
            var groupId = Request.GetKeyValue<long>(link.Value);
            var group = database.groups.SingleOrDefault(m => m.GroupId == groupId) ?? throw new GroupIdNotFoundException(groupId);

            // Beyond the role attributes, the group itself must pass UserService's accessibility
            // check.
            if (!userService.IsGroupAccessible(groupId))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status403Forbidden, detail: $"You are not authorized to add the group with id '{groupId}' to the user."));
            }

            // Checked against the loaded collection, so adding the same group twice answers 409
            // instead of saving a duplicate link.
            if (user.groups.Any(x => x.GroupId == groupId))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status409Conflict, detail: "The relationship already exists."));
            }

            // Adding to the navigation collection records the link, and SaveChanges writes it.
            user.groups.Add(group);
            database.SaveChanges();

            return NoContent();
        }
    }
}
