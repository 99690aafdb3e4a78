/*
 * Returns the cloud storage accounts that belong to one Amazon S3 compatible storage server,
 * chosen by its key. The server must exist, then the permission validator checks access to that
 * server. Callers holding the EditStorageServers role get every account on the server; others get
 * only accounts whose user name matches the current user's name. The matching rows are loaded into
 * memory and passed, with the mapper and the OData query options, to the recalculation service,
 * whose result is returned with 200.
 */
using System.Linq;
using System.Collections.Generic;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.ApiEndpoints.StorageServers.CloudStorageAccounts.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Infrastructure.CloudStorageAccounts;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.CloudStorageAccounts
{
    [ControllerName("StorageServers")]
    public class ListCloudStorageAccountsForAmazonS3CompatibleStorageServerEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataQueryOptions<AmazonS3CompatibleCloudStorageAccount>>.WithResponse<ActionResult<IEnumerable<AmazonS3CompatibleCloudStorageAccount>>>
    {
        #region Private Members
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        /// <summary>
        /// Gives the current user's name, used to narrow the account list for callers without the
        /// edit role.
        /// </summary>
        private readonly IUserProvider userProvider;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        /// <summary>
        /// Receives the loaded entities, the mapper and the query options, and produces the models
        /// that are returned.
        /// </summary>
        private readonly IRecalculateUsedSpaceService recalculateUsedSpaceService;
        #endregion

        #region Constructors
        public ListCloudStorageAccountsForAmazonS3CompatibleStorageServerEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            IUserProvider userProvider,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            IRecalculateUsedSpaceService recalculateUsedSpaceService)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.recalculateUsedSpaceService = recalculateUsedSpaceService;
        }
        #endregion

        #region Override
        /// <summary>
        /// Gets all cloud storage accounts for amazon s3 compatible storage server.
        /// </summary>
        /// <remarks>
        /// Queryable.
        /// </remarks>
        /// <param name="key">The amazon s3 compatible storage server identifier.</param>
        /// <param name="options"></param>
        [HttpGet]
        [ODataRoute("StorageServers/StorageServer.AmazonS3CompatibleStorageServer({key})/CloudStorageAccounts")]
        [ActionName("GetCloudStorageAccountsFromAmazonS3CompatibleStorageServer")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewCloudStorageAccounts)]
        [EnableSecureQuery]
        [OpenApiOperation("GetCloudStorageAccountsForAmazonS3CompatibleStorageServer")]
        [OpenApiTags("StorageServers")]
        [OpenApiResponseExample(200, typeof(ListCloudStorageServersForAmazonS3StorageServerResponseExample))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<AmazonS3CompatibleCloudStorageAccount>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IEnumerable<AmazonS3CompatibleCloudStorageAccount>> Handle(long key,
            ODataQueryOptions<AmazonS3CompatibleCloudStorageAccount> options)
        {
            var userName = userProvider.GetName();

            // SingleOrDefault yields null when no server has this key, and throws if more than one
            // row matches.
            var amazonS3CompatibleStorageServer = database.amazon_s3_compatible_storage_servers
                .Where(x => x.AmazonS3CompatibleStorageServerId == key)
                .SingleOrDefault();

            // Existence is checked before permissions, so an unknown key raises the not-found
            // exception before the validator runs.
            if (amazonS3CompatibleStorageServer == null)
                throw new AmazonS3CompatibleStorageServerNotFoundException(key);

            // Runs only once the server is known to exist; it receives the key, not the loaded
            // entity.
            httpEndpointPermissionsValidator.ValidateAmazonS3CompatilbeStorageServerPermission(key);

            // Typed on the database model; conversion to the API model happens in the
            // recalculation service.
            IQueryable<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount> cloudStorageAccountsQuery;

            // The role check chooses the filter: for a caller with EditStorageServers the query
            // keeps every account on the server; otherwise an account is kept only when its
            // related user's UserName equals the name read above.
            if (User.IsInRole(ManagementServer.Common.PermissionConstants.EditStorageServers))
            {
                cloudStorageAccountsQuery = database
                    .AmazonS3CompatibleCloudStorageAccounts
                    .Where(x => x.AmazonS3CompatibleStorageServerId == key);
            }
            else
            {
                cloudStorageAccountsQuery = database.AmazonS3CompatibleCloudStorageAccounts
                    .Where(x =>
                        x.AmazonS3CompatibleStorageServerId == key &&
                        x.User.UserName == userName);
            }

            // Materialises the filtered rows before the service call, so the service works on an
            // in-memory list rather than on the query.
            var cloudStorageAccounts = cloudStorageAccountsQuery.ToList();

            // The service receives the options together with the loaded list; this method applies
            // none of them itself.
            var mappedCloudStorageAccounts = recalculateUsedSpaceService.GetCloudStorageAccountsOptionallyWithUsedSpace(cloudStorageAccounts, mapper, options);

            // Wraps the service result in a 200 response.
            return Ok(mappedCloudStorageAccounts);
        }
        #endregion
    }
}
