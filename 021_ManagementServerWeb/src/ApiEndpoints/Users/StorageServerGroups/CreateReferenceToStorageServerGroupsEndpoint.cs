/*
 * Links a user to a storage server group named by an OData reference in the request body. The
 * handler loads the user with its existing group links and reads the group key from the posted
 * URI. It asks the backup server, through its API, whether that group exists. It then rejects a
 * link that already exists and a group the caller may not manage, and only then adds a join row
 * and saves. A missing user throws UserNotFoundException. An unknown or inaccessible group returns
 * a 400 validation problem. A duplicate link throws a 409 problem.
 */
using Hellang.Middleware.ProblemDetails;
using ManagementServer.BackupServerClient;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.ApiEndpoints.Users.StorageServerGroups.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Users.StorageServerGroups
{
    [ControllerName("Users")]
    public class CreateReferenceToStorageServerGroupsEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataId>.WithResponse<IActionResult>
    {
        private readonly IStorageServerRepository storageServerRepository;
        private readonly StorageServerGroupRepository storageServerGroupRepository;
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly Hellang.Middleware.ProblemDetails.ProblemDetailsFactory problemDetailsFactory;
        private readonly UserService userService;

        public CreateReferenceToStorageServerGroupsEndpoint(IStorageServerRepository storageServerRepository, StorageServerGroupRepository storageServerGroupRepository, ManagementServerDatabase database, Hellang.Middleware.ProblemDetails.ProblemDetailsFactory problemDetailsFactory, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, UserService userService)
        {
            this.storageServerRepository = storageServerRepository;
            this.storageServerGroupRepository = storageServerGroupRepository;
            this.database = database;
            this.problemDetailsFactory = problemDetailsFactory;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.userService = userService;
        }

        // POST: /api/Users/1/StorageServerGroups/$ref
        [HttpPost]
        [ODataRoute("Users({key})/StorageServerGroups/$ref")]
        [ActionName("CreateRefToStorageServerGroupsFromUser")]
        [AuthorizeAnyRole("EditUsers")]
        [AuthorizeAnyRole("EditStorageServerGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("CreateReferenceForUserToStorageServerGroupAsync")]
        [OpenApiTags("Users")]
        [OpenApiRequestExample(typeof(ODataId), typeof(CreateReferenceToStorageServerGroupRequestExample))]
        [ConsumesJson]
        [RequiresValidModelState]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The user or storage server group was not found.")]
        [ProducesStatus409ConflictWithExistingRelationshipResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromODataUri] long key, [FromBody] ODataId link)
        {
            // An invalid or unreadable body stops here with a 400 validation problem, before any
            // database or backup-server call is made.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // The existing links are loaded with the user so that the duplicate check and the Add
            // below work on the tracked collection. SingleOrDefault throws if two rows share the
            // key.
            var user = database.users.Include(x => x.StorageServerGroups).SingleOrDefault(m => m.UserId == key);
            if (user == null)
            {
                throw new UserNotFoundException(key);
            }

            // The key is taken from the posted URI; for example, a value ending in
            // StorageServerGroups(7) gives 7.
            var storageServerGroupId = Request.GetKeyValue<long>(link.Value);

            // The client is built on each request from the stored server record's URL and API key.
            // The group's existence is decided by the backup server, not by this database.
            var storageServer = storageServerRepository.GetStorageServer();
            var storageServerCommunication = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);
            var storageServerGroup = storageServerCommunication.GetGroup(key: storageServerGroupId);
            // A group the backup server does not know is reported as a 400 model error with an
            // empty key, not as a 404.
            if (storageServerGroup == null)
            {
                ModelState.AddModelError(string.Empty, $"Storage server group with id '{storageServerGroupId}' wasn't found on the storage server.");
                return ValidationProblem(ModelState);
            }

            // A duplicate is the same pair of storage server id and group id. Because this check
            // runs before the access check, a caller who cannot manage an already-linked group
            // gets 409, not 400.
            var existingUserStorageServerGroupsRelationship = user.StorageServerGroups.Any(x => x.StorageServerId == storageServer.StorageServerId && x.GroupId == storageServerGroup.GroupId);
            if (existingUserStorageServerGroupsRelationship)
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, statusCode: StatusCodes.Status409Conflict, detail: "The relationship already exists."));
            }

            // UserService decides whether the signed-in caller may manage this group on this
            // server. A refusal comes back as a 400 validation problem, not a 403.
            if (!userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, storageServerGroup.GroupId))
            {
                ModelState.AddModelError(string.Empty, $"You are not authorized to add the storage server group '{storageServerGroup.GroupId}' to the user.");
                return ValidationProblem(ModelState);
            }

            // The join row carries only the two ids; adding it to the tracked user's collection
            // ties it to this user.
            user.StorageServerGroups.Add(new user_storage_server_groups
            {
                StorageServerId = storageServer.StorageServerId,
                GroupId = storageServerGroup.GroupId
            });

            // Nothing is written until this call, so every earlier exit leaves the database as it
            // was; success answers 204 with no body.
            database.SaveChanges();

            return NoContent();
        }
    }
}
