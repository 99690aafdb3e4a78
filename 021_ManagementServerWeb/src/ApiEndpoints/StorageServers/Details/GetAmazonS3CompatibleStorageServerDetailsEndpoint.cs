/*
 * Returns one Amazon S3 compatible storage server by key as an OData entity. It loads the row
 * together with its cloud storage accounts, throws not-found for an unknown key, runs the
 * permission validator, maps the entity with the request's query options, and then fills the
 * default flag from the repository.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Mapping.Actions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Attributes;
using AM = ManagementServer.Web.Common.Models.StorageServers;
using JetBrains.Annotations;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using ManagementServer.Web.ApiEndpoints.StorageServers.Details.Examples;
using System.Data.Entity;
using System.Linq;
using ManagementServer.Service.BLL.Exceptions;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Details
{
    /// <summary>
    /// Synchronous OData GET endpoint; the injected services are its only state.
    /// </summary>
    [ControllerName(ApiEndpointControllerNameConstants.StorageServers)]
    [PublicAPI]
    public class GetAmazonS3CompatibleStorageServerDetailsEndpoint
        : ODataEndpointBaseSync.WithRequest<long, ODataQueryOptions<AM.AmazonS3CompatibleStorageServer>>.WithResponse<AM.AmazonS3CompatibleStorageServer>
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;

        public GetAmazonS3CompatibleStorageServerDetailsEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            IStorageServerRepository storageServerRepository,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
        {
            this.database = database;
            this.mapper = mapper;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// Gets the storage server details.
        /// </summary>
        [HttpGet]
        [ODataRoute("StorageServers/StorageServer.AmazonS3CompatibleStorageServer({key})")]
        [ActionName("Get")]

        [AuthorizeAnyRole(
            ManagementServer.Common.PermissionConstants.ViewStorageServers,
            ManagementServer.Common.PermissionConstants.ViewStorageServerDetails)]

        [EnableSecureQuery]
        [OpenApiOperation("GetAmazonS3CompatibleStorageServer")]
        [OpenApiTags(RouteTags.StorageServers)]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(GetAmazonS3CompatibleStorageServerDetailsExampleResponse))]


        [ProducesStatus200OKResponse(typeof(AM.AmazonS3CompatibleStorageServer))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override AM.AmazonS3CompatibleStorageServer Handle([FromODataUri] long key, ODataQueryOptions<AM.AmazonS3CompatibleStorageServer> queryOptions)

        {
            // Include loads the server's cloud storage accounts in the same query; an unknown key
            // throws through the null-coalescing throw.
            AmazonS3CompatibleStorageServer? server =
                database.amazon_s3_compatible_storage_servers
                .Include(x => x.AmazonS3CompatibleCloudStorageAccounts)
                .SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == key)
                ?? throw new AmazonS3CompatibleStorageServerNotFoundException(key);

            // Runs after the existence check, so an unknown key gives not-found before any
            // permission check.
            httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission(key);

            // The query options are passed into mapping, so the projection follows the request's
            // OData query.
            AM.AmazonS3CompatibleStorageServer amazonS3CompatibleStorageServer =
                this.mapper.Map<AM.AmazonS3CompatibleStorageServer>(server, opts => opts.WithODataQueryOptions(queryOptions));

            // Runs after mapping and sets the model's default flag using the repository.
            AfterStorageServerMapAction.SetDefault(storageServerRepository, amazonS3CompatibleStorageServer);

            return amazonS3CompatibleStorageServer;
        }
    }
}
