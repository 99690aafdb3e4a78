/*
 * Deletes an Amazon S3 compatible storage server by key and, if asked, its remote bucket. The
 * checks run in a fixed order: a missing server throws, a server used as default or one holding
 * cloud storage accounts gets a 400, and then the permission validator runs. The remote bucket is
 * removed before the database record, and only after every check has passed, so a failed check or
 * a failed remote call leaves the row in place.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using JetBrains.Annotations;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services.AmazonS3;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.AmazonS3;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.OData;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Delete
{
    /// <summary>
    /// Async OData endpoint whose request is the route key plus the optional deleteBucket query
    /// flag.
    /// </summary>
    [ControllerName(ApiEndpointControllerNameConstants.StorageServers)]
    [PublicAPI]
    public class DeleteAmazonS3CompatibleStorageServerEndpoint
        : ODataEndpointBaseAsync.WithRequest<long, bool?>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly AmazonS3CompatibleStorageServerRepository repository;
        private readonly IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;

        public DeleteAmazonS3CompatibleStorageServerEndpoint(
            AmazonS3CompatibleStorageServerRepository repository,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory,
            ManagementServerDatabase database)
        {
            this.repository = repository;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.database = database;
            this.amazonS3ClientServiceFactory = amazonS3ClientServiceFactory;
        }

        /// <summary>Deletes the specified storage server.</summary>
        /// <param name="key">The identifier of the storage server to delete.</param>
        /// <param name="deleteBucket">Indicates if the bucket should be deleted from the remote storage server or not</param>
        [HttpDelete]
        [ODataRoute("StorageServers/StorageServer.AmazonS3CompatibleStorageServer({key})")]
        [AuthorizeAnyRole(
            ManagementServer.Common.PermissionConstants.EditStorageServers)]
        [ActionName("DeleteAmazonS3CompatibleStorageServer")]
        [OpenApiOperation("DeleteStorageServer")]
        [OpenApiTags(RouteTags.StorageServers)]

        [ProducesJson]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override async Task<IActionResult> HandleAsync([FromRoute] long key, [FromQuery] bool? deleteBucket)
        {
            // SingleOrDefault gives null when no server has this key and throws if more than one
            // does.
            AmazonS3CompatibleStorageServer? storageServer =
                database.amazon_s3_compatible_storage_servers
                .SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == key);

            if (storageServer == null)
            {
                // A missing key ends the request by throwing, before any other check runs.
                throw new AmazonS3CompatibleStorageServerNotFoundException(key);
            }

            // Refuses, with a 400 ValidationProblem, to delete the server that is recorded as the
            // default.
            if (repository.IsUsedAsDefaultStorageServer(key))
            {
                return ValidationProblem("A storage server which is used as default storage type cannot be deleted.");
            }

            // Refuses, with a 400 ValidationProblem, while cloud storage accounts still belong to
            // the server.
            if (repository.HasCloudStorageAccounts(key))
            {
                return ValidationProblem("A storage server which contains cloud storage accounts cannot be deleted.");
            }

            // Its result is not used, so it can stop the request only by throwing; it runs before
            // any remote or database change.
            httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission(key);

            // A null or false flag skips the remote step and deletes only the record.
            if (deleteBucket == true)
            {
                // The client is built from the stored server's own settings.
                IAmazonS3ClientService service = this.amazonS3ClientServiceFactory.Create(storageServer);

                try
                {
                    await service.DeleteBucketAsync().ConfigureAwait(false);
                }
                catch (HttpRequestException e) when (e.InnerException is SocketException exception && exception.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    throw new AmazonS3CompatibleStorageServerTimeoutException();
                }
            }

            repository.Delete(key);

            // 204 with no body once the repository delete returns.
            return NoContent();
        }
    }
}
