/*
 * Handles a POST to Groups({key})/BackupClientSetupInstallers/$ref, which links an existing backup
 * client setup installer to a group. Handle validates the model and loads the group by ID. It then
 * reads the installer GUID out of the link URL and loads that installer together with its groups.
 * A link that already exists is refused with 409, and a group the current user cannot access is
 * refused with 403. Otherwise the group is added to the installer's Groups collection and saved
 * once. Apart from the validation result, every failure leaves by a thrown exception, and success
 * returns 204 with no body.
 */
using System;
using System.Data.Entity;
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
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using ManagementServer.Web.Validation;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Web.ApiEndpoints.Users.AmazonS3CompatibleStorageServers.Examples;
using System.Linq;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.Groups.BackupClientSetupInstallers
{
    /// <summary>
    /// Create reference to backup client setup installer for group.
    /// </summary>
    [ControllerName("Groups")]
    public class CreateReferenceToBackupClientSetupInstallersEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataId>.WithResponse<IActionResult>
    {
        /// <summary>
        /// Entity Framework context. It is used both to read the group and the installer and to
        /// persist the new link through SaveChanges.
        /// </summary>
        private readonly ManagementServerDatabase database;
        /// <summary>
        /// Builds the problem body for the 409 response sent when the link already exists.
        /// </summary>
        private readonly ProblemDetailsFactory problemDetailsFactory;
        /// <summary>
        /// Answers whether the current user may access a given group ID.
        /// </summary>
        private readonly UserService userService;

        public CreateReferenceToBackupClientSetupInstallersEndpoint(
            ManagementServerDatabase database,
            ProblemDetailsFactory problemDetailsFactory,
            UserService userService)
        {
            this.database = database;
            this.userService = userService;
            this.problemDetailsFactory = problemDetailsFactory;

        }

        /// <summary>
        /// Create reference to backup client setup installer from group.
        /// </summary>
        /// <param name="key">Group ID.</param>
        /// <param name="link">Relative URL of the resource to be referenced.</param>
        /// <response code="204">The reference was created successfully.</response>
        /// <response code="400">Bad Request.</response>
        /// <response code="403">User does not have the required permissions.</response>
        /// <response code="404">The group or backup client setup installer was not found.</response>
        /// <response code="409">A conflict with the current state of the service has occurred.</response>
        /// <response code="500">Internal Server Error.</response>
        [HttpPost]
        [ODataRoute("Groups({key})/BackupClientSetupInstallers/$ref")]
        [ActionName("CreateRefToBackupClientInstallerFromGroup")]
        [AuthorizeAnyRole(nameof(ManagementServer.Common.PermissionConstants.EditGroups))]
        [EnableSecureQuery]
        [OpenApiOperation("CreateReferenceForGroupToBackupClientSetupInstaller")]
        [OpenApiTags("Groups")]
        [OpenApiRequestExample(typeof(ODataId), typeof(CreateReferenceToBackupClientSetupInstallerRequestExample))]
        [ConsumesJson]
        [RequiresValidModelState]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The group or backup client setup installer was not found.")]
        [ProducesStatus409ConflictWithExistingRelationshipResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromODataUri] long key, [FromBody] ODataId link)
        {
            // An invalid or unbound ODataId body returns a 400 validation problem here and stops
            // before any database access.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // SingleOrDefault yields null when no group has this ID, and that null becomes
            // GroupIdNotFoundException.
            var group = database.groups.SingleOrDefault(m => m.GroupId == key) ??
                        throw new GroupIdNotFoundException(key);

            // The link value is the relative URL of the installer resource. GetKeyValue reads that
            // URL's key as a Guid, which is used for the lookup below.
            var backupClientSetupInstallerGuid = Request.GetKeyValue<Guid>(link.Value);

            // Groups is eagerly included so that the duplicate check and the Add below both work
            // on the installer's loaded group list. An unknown GUID throws
            // BackupClientSetupInstallerNotFoundException.
            var backupClientSetupInstaller = database.BackupClientSetupInstallers
                                                   .Include(x=>x.Groups)
                                                   .SingleOrDefault(x => x.BackupClientSetupInstallerGuid == backupClientSetupInstallerGuid)
                                ?? throw new BackupClientSetupInstallerNotFoundException(backupClientSetupInstallerGuid);

            // Refuses a second link to the same group with 409 and a problem body, so the same
            // group and installer pair is never added twice.
            if (backupClientSetupInstaller.Groups.Any(x => x.GroupId == key))
            {
                throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status409Conflict, detail: "The relationship already exists."));
            }

            // Refuses with 403 when the current user cannot access the group. Nothing has been
            // changed at this point.
            if (!userService.IsGroupAccessible(key))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // Adds the group on the installer's side of the many-to-many relation, and the
            // tracking context records the new link.
            backupClientSetupInstaller.Groups.Add(group);

            // This single SaveChanges writes the link, and it runs only after every check above
            // has passed.
            database.SaveChanges();

            return NoContent();
        }
    }
}
