using System;
using System.Threading.Tasks;
using Ardalis.ApiEndpoints;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Repositories;
using ManagementServer.Web.Security;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Delete
{
    /// <summary>
    /// Endpoint for managing backup client setup installer status
    /// </summary>
    [ControllerName("BackupClientSetupInstallers")]
    public class DeleteBackupClientSetupInstallerEndpoint : ODataEndpointBaseAsync.WithRequest<Guid>.WithResponse<IActionResult>
    {
        private readonly BackupClientSetupInstallersRepository repository;

        /// <summary>
        /// Constructs an instance of an endpoint.
        /// </summary>
        public DeleteBackupClientSetupInstallerEndpoint(BackupClientSetupInstallersRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Removes a backup client setup installer configuration.
        /// </summary>
        /// <returns>The <see cref="StatusCodes.Status204NoContent"/> response.</returns>
        /// <param name="key">The <see cref="BackupClientSetupInstaller"/> identifier to delete. The property is decorated with <see cref="FromODataUriAttribute" /> and will be bound from OData URI.</param>
        [HttpDelete]
        [ODataRoute("BackupClientSetupInstallers({key})")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditGroups)]
        [EnableSecureQuery]
        [ActionName("DeleteBackupClientSetupInstaller")]
        [OpenApiOperation("DeleteBackupClientSetupInstaller")]
        [OpenApiTags("BackupClientSetupInstallers")]
        [ProducesJson]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override async Task<IActionResult> HandleAsync([FromODataUri] Guid key)
        {
            // Existence is checked first so an unknown key yields a not-found response instead of
            // whatever the delete call would do with a missing file.
            if (repository.FileExists(key) == false)
            {
                throw new BackupClientSetupInstallerNotFoundException(key);
            }
            // The response carries no body on success, so callers should rely only on the 204
            // status.
            await repository.DeleteFileAsync(key);
            return NoContent();
        }
    }
}
