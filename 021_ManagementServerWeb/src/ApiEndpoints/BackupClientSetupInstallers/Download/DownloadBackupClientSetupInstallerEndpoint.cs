using System;
using System.Linq;
using Ardalis.ApiEndpoints;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Repositories;
using ManagementServer.Web.Security;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.Download
{
    /// <summary>
    /// Endpoint for downloading backup client setup installers. If you want to see the result in browser, click on "Execute" and open new tab with URL in address bar.
    /// </summary>
    [ControllerName("BackupClientSetupInstallers")]
    public class DownloadBackupClientSetupInstallerEndpoint : BaseEndpoint.WithRequest<Guid, BackupClientSetupInstallerConfiguration>.WithResponse<FileContentResult>
    {
        private readonly BackupClientSetupInstallersRepository repository;
        private readonly ManagementServerDatabase database;

        /// <summary>
        /// Constructs an instance of an endpoint.
        /// </summary>
        public DownloadBackupClientSetupInstallerEndpoint(BackupClientSetupInstallersRepository repository, ManagementServerDatabase database)
        {
            this.repository = repository;
            this.database = database;
        }

        /// <summary>
        /// Downloads a copy of the selected backup client setup installer.
        /// </summary>
        /// <param name="key">The property is decorated with <see cref="FromODataUriAttribute" /> and will be bound from OData URI.</param>
        /// <param name="backupClientSetupInstallerConfiguration">The property is decorated with <see cref="FromQueryAttribute"/> and will be bound from the query string.</param>
        [HttpGet("api/BackupClientSetupInstallers({key})/Download")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditGroups)]
        [EnableSecureQuery]
        [OpenApiTags("BackupClientSetupInstallers")]
        [OpenApiOperation("DownloadBackupClientSetupInstaller")]
        [Produces("application/vnd.microsoft.portable-executable", "application/problem+json")]
        [ProducesStatus200OKResponse(ContentType = "application/vnd.microsoft.portable-executable")]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override FileContentResult Handle([FromODataUri] Guid key, [FromQuery] BackupClientSetupInstallerConfiguration backupClientSetupInstallerConfiguration)
        {
            try
            {
                // The null-conditional guards against a request with no query values at all, in
                // which case no group check is made and the installer is produced without a
                // default group.
                if (backupClientSetupInstallerConfiguration?.ManagementServerDefaultGroupId != null)
                {
                    // The group must both exist and be linked to this installer; a group that
                    // exists but is not associated with the requested installer is rejected the
                    // same way as an unknown group.
                    if (database.groups.Any(x => x.GroupId == backupClientSetupInstallerConfiguration.ManagementServerDefaultGroupId
                                                 && x.BackupClientSetupInstallers.Any(y => y.BackupClientSetupInstallerGuid == key)) == false)
                    {
                        throw new GroupBackupClientSetupInstallerNotFoundException();
                    }
                }
                // The repository may return null for an unknown key, which becomes a not-found
                // response rather than an empty file.
                var file = repository.GetFile(key, backupClientSetupInstallerConfiguration)
                           ?? throw new BackupClientSetupInstallerNotFoundException(key);
                return File(file.ExecutableBinaryContent, "application/vnd.microsoft.portable-executable", file.Name);
            }
            finally
            {
                // Installer binaries are held whole in memory as byte arrays; collecting after
                // every request, whether it succeeded or threw, releases that memory promptly
                // instead of waiting for the next natural collection.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
