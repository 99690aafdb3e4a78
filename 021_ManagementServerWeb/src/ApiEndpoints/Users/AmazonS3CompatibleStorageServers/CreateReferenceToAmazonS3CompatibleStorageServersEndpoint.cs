/*
 * Links an existing user to an Amazon S3 compatible storage server through an OData $ref POST. The
 * user id comes from the route and the server is named by the @odata.id in the body. The handler
 * loads the user with its current servers and resolves the target server. It refuses a link that
 * already exists with a 409 and runs the permission validator. It then adds the server to the
 * user's collection, saves, and answers 204 with no body.
 */
using System.Data.Entity;
using System.Linq;
namespace ManagementServer.Web.ApiEndpoints.Users.AmazonS3CompatibleStorageServers
{
    using Hellang.Middleware.ProblemDetails;
    using ManagementServer.Database.Model;
    using ManagementServer.Service.BLL.Repository;
    using ManagementServer.Web.Attributes;
    using ManagementServer.Web.Common.Models.Users;
    using ManagementServer.Web.Exceptions;
    using ManagementServer.Web.OData.Attributes;
    using ManagementServer.Web.OData.Endpoints;
    using ManagementServer.Web.Extensions;
    using ManagementServer.Web.Security;
    using ManagementServer.Web.Swagger;
    using ManagementServer.Web.Validation;
    using Microsoft.AspNet.OData;
    using Microsoft.AspNet.OData.Routing;
    using Microsoft.AspNetCore.Http;
    using NSwag.Annotations;
    using Microsoft.AspNetCore.Mvc;

    /// <summary>
    /// Synchronous endpoint taking the user key and an ODataId body, grouped with the other user
    /// endpoints under the Users controller name.
    /// </summary>
    [ControllerName("Users")]
    public class CreateReferenceToAmazonS3CompatibleStorageServersEndpoint :
        ODataEndpointBaseSync
            .WithRequest<long, ODataId>
            .WithResponse<IActionResult>
    {
        /// <summary>
        /// Supplies the storage server entity that is added to the user's collection.
        /// </summary>
        private readonly AmazonS3CompatibleStorageServerRepository repository;
        /// <summary>
        /// Context that loads the user and saves the new link; the user stays tracked by it between
        /// those two steps.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly ProblemDetailsFactory problemDetailsFactory;

        public CreateReferenceToAmazonS3CompatibleStorageServersEndpoint(
            ManagementServerDatabase database,
            AmazonS3CompatibleStorageServerRepository repository,
            ProblemDetailsFactory problemDetailsFactory,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator
        )
        {
            this.database = database;
            this.repository = repository;
            this.problemDetailsFactory = problemDetailsFactory;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
        }

        /// <summary>
        /// The order of checks decides the status returned. A missing user raises
        /// UserNotFoundException before the body id is read, and an existing link gives 409 before
        /// the permission validator runs.
        /// </summary>
        [HttpPost]
        [ODataRoute("Users({key})/AmazonS3CompatibleStorageServers/$ref")]
        [ActionName("CreateRefToAmazonS3CompatibleStorageServersFromUser")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditUsers)]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditStorageServers)]
        [EnableSecureQuery]
        [OpenApiOperation("CreateReferenceForUserToAmazonS3CompatibleStorageServer")]
        [OpenApiTags("Users")]
        [OpenApiRequestExample(typeof(ODataId), typeof(Examples.CreateReferenceToAmazonS3CompatibleStorageServerRequestExample))]
        [ConsumesJson]
        [RequiresValidModelState]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The user or storage server was not found.")]
        [ProducesStatus409ConflictWithExistingRelationshipResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromODataUri] long key, [FromBody] ODataId link)
        {
            // Rejects a body that failed model binding or validation with a 400 validation
            // problem, before any database access.
            if (this.ModelState.IsValid == false)
            {
                return this.ValidationProblem(this.ModelState);
            }

            // Including the servers collection loads it in the same query, so the duplicate check
            // and the Add below work on the user's current links. SingleOrDefault throws if more
            // than one user shares the key.
            var user = this.database.users.Include(x => x.AmazonS3CompatibleStorageServers).SingleOrDefault(m => m.UserId == key);
            if (user == null)
            {
                throw new UserNotFoundException(key);
            }

            // GetKeyValue turns the URI carried in the body into the long id used for the lookup,
            // the duplicate check and the permission check.
            var storageServerId = this.Request.GetKeyValue<long>(link.Value);

            var storageServer = this.repository.Get(storageServerId);

            // Compares ids rather than instances, so a second POST for the same pair becomes a
            // conflict instead of adding the server twice.
            if (user.AmazonS3CompatibleStorageServers.Any(x => x.AmazonS3CompatibleStorageServerId == storageServerId))
            {
                throw new ProblemDetailsException(this.problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status409Conflict, detail: "The relationship already exists."));
            }

            this.httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission(storageServerId);

            // Adding to the tracked user's collection is enough; SaveChanges then writes the
            // user-to-server link.
            user.AmazonS3CompatibleStorageServers.Add(storageServer);
            this.database.SaveChanges();
            return this.NoContent();
        }
    }
}
