/*
 * Handles a DELETE to Groups({key1})/BackupClientSetupInstallers({key2})/$ref, which removes the
 * link between a group and an installer without deleting either one. Handle loads the group
 * together with its installers and checks the user's access to that group. It then looks for the
 * installer by GUID only inside that loaded collection, removes it from the collection and saves
 * once, returning 204. An installer that exists but is not linked to the group gets the same 404
 * relationship problem as one that does not exist at all.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using NSwag.Annotations;
using ManagementServer.Web.Validation;
using ProblemDetailsFactory = Microsoft.AspNetCore.Mvc.Infrastructure.ProblemDetailsFactory;

namespace ManagementServer.Web.ApiEndpoints.Groups.BackupClientSetupInstallers
{
    /// <summary>
    /// Removes references to backup client setup installers.
    /// </summary>
    [ControllerName("Groups")]
    public class DeleteReferenceToBackupClientSetupInstallersEndpoint : ODataEndpointBaseSync.WithRequest<long, Guid>.WithResponse<IActionResult>
    {
        /// <summary>
        /// Context used to load the group with its installers and to save the removed link.
        /// </summary>
        private readonly ManagementServerDatabase database;
        /// <summary>
        /// Builds the 404 problem body used when the group has no installer with the given GUID.
        /// </summary>
        private readonly ProblemDetailsFactory problemDetailsFactory;
        /// <summary>
        /// Answers whether the current user may access the given group ID.
        /// </summary>
        private readonly UserService userService;

        public DeleteReferenceToBackupClientSetupInstallersEndpoint(
            ManagementServerDatabase database,
            ProblemDetailsFactory problemDetailsFactory,
            UserService userService)
        {
            this.database = database;
            this.problemDetailsFactory = problemDetailsFactory;
            this.userService = userService;
        }

        /// <summary>
        /// Remove reference to backup client setup installer for a group.
        /// </summary>
        /// <param name="key1">Group ID.</param>
        /// <param name="key2">Backup client setup installer ID.</param>
        /// <response code="204">The reference was removed.</response>
        /// <response code="400">Bad Request.</response>
        /// <response code="403">User is forbidden to access the group.</response>
        /// <response code="404">The group, backup client setup installer, or relationship was not found.</response>
        /// <response code="500">Internal Server Error.</response>
        [HttpDelete]
        [ODataRoute("Groups({key1})/BackupClientSetupInstallers({key2})/$ref")]
        [ActionName("DeleteRefToBackupClientSetupInstallersFromGroup")]
        [AuthorizeAnyRole(nameof(ManagementServer.Common.PermissionConstants.EditGroups))]
        [EnableSecureQuery]
        [OpenApiOperation("DeleteReferenceForGroupToBackupClientSetupInstallers")]
        [OpenApiTags("Groups")]
        [RequiresValidModelState]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The group, backup client setup installer, or relationship was not found.")]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromODataUri] long key1, [FromODataUri] Guid key2)
        {
            // An invalid key binding returns a 400 validation problem before any database work.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // BackupClientSetupInstallers is included because the lookup and the Remove below
            // operate on this loaded collection, not on a separate query. A missing group throws
            // GroupIdNotFoundException, giving 404.
            var group = database.groups.Include(x=>x.BackupClientSetupInstallers).SingleOrDefault(m => m.GroupId == key1) ??
                        throw new GroupIdNotFoundException(key1);

            // The access check runs before the installer is looked up, so a user without access to
            // the group gets 403 whatever key2 is.
            if (!userService.IsGroupAccessible(key1))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // The search covers only the group's own installers. A GUID that is unknown and a GUID
            // that belongs only to other groups both end here with the same 404 problem.
            var backupClientSetupInstaller = group.BackupClientSetupInstallers.SingleOrDefault(x => x.BackupClientSetupInstallerGuid == key2)
                                 ?? throw new ProblemDetailsException(problemDetailsFactory.CreateProblemDetails(HttpContext, StatusCodes.Status404NotFound, detail: "The relationship was not found."));

            // Removing the installer from the many-to-many collection drops only the link. The
            // installer entity itself remains.
            group.BackupClientSetupInstallers.Remove(backupClientSetupInstaller);

            // This single SaveChanges persists the removal, and it is reached only when every
            // check has passed.
            database.SaveChanges();

            return NoContent();
        }
    }
}
