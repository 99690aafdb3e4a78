/*
 * Serves the untyped OData GET on StorageServers. It returns the S3-compatible servers the caller
 * may access together with ObnoLor servers built from every storage_servers row. The combined list
 * passes through AfterStorageServerMapAction.SetDefault once.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Infrastructure.CloudStorageAccounts;
using ManagementServer.Web.Mapping.Actions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.List
{
    /// <summary>
    /// Combines the access-filtered S3-compatible servers with every ObnoLor server into one
    /// untyped list.
    /// </summary>
    [ControllerName("StorageServers")]
    public class ListStorageServersEndpoint : ODataEndpointBaseSync.WithRequest<ODataQueryOptions<StorageServer>, bool?>.WithResponse<ActionResult<IEnumerable<StorageServer>>>
    {
        /// <summary>
        /// Used only to load the ObnoLor rows.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly AccessibilityService accessibilityService;
        /// <summary>
        /// Handles the query options and mapping for the S3-compatible part only.
        /// </summary>
        private readonly IRecalculateUsedSpaceService recalculateUsedSpaceService;

        public ListStorageServersEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            AccessibilityService accessibilityService,
            IStorageServerRepository storageServerRepository,
            IRecalculateUsedSpaceService recalculateUsedSpaceService)
        {
            this.database = database;
            this.mapper = mapper;
            this.accessibilityService = accessibilityService;
            this.storageServerRepository = storageServerRepository;
            this.recalculateUsedSpaceService = recalculateUsedSpaceService;
        }

        /// <summary>
        /// The role list is the same as the S3-compatible endpoint's, minus
        /// "AccessAllStorageServers".
        /// </summary>
        [HttpGet]
        [ODataRoute(nameof(StorageServers))]
        [ActionName("Get")] // ActionDescriptor.ActionName affects Swagger.Paths.Keys (urls) and operationIds
        [AuthorizeAnyRole(
            "ViewCloudStorageAccounts",
            "ViewStorageServers",
            "ViewStorageServerDetails")]
        [EnableSecureQuery]
        [OpenApiOperation("GetStorageServers")]
        [OpenApiTags("StorageServers")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListStorageServersResponseExamples))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<StorageServer>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IEnumerable<StorageServer>> Handle(
            ODataQueryOptions<StorageServer> queryOptions,
            [FromQuery] bool? includeDefaultStorageServerWithLimitedFieldsEvenIfNotAccessible = false)
        {
            // S3-compatible servers are added first and ObnoLor servers after them, so the
            // response keeps that order.
            var storageServers = new List<StorageServer>();

            // As in the S3-compatible endpoint, a null flag is read as false.
            var accessibleAmazonS3CompatibleStorageServers = accessibilityService.GetAccessibleAmazonS3CompatibleStorageServers(
                includeDefaultStorageServerWithLimitedFieldsEvenIfNotAccessible ?? false);

            // Only the S3-compatible part goes through the OData query options and the used-space
            // recalculation; the ObnoLor rows are added unfiltered.
            var limitedStorageServers = recalculateUsedSpaceService.GetStorageServersOptionallyWithUsedSpace(
                accessibleAmazonS3CompatibleStorageServers,
                mapper,
                queryOptions);
            // AddRange copies the results into the list now, before the ObnoLor rows are added.
            storageServers.AddRange(limitedStorageServers);

            // Every ObnoLor row is loaded and mapped in memory, with no accessibility check,
            // unlike the S3 servers above.
            var obnoLorStorageServers = mapper.Map<storage_server[], ObnoLorStorageServer[]>(database.storage_servers.ToArray());
            // This loads whole entities and maps them with Map, where the ObnoLor endpoint uses
            // ProjectTo in the query.
            storageServers.AddRange(obnoLorStorageServers);

            // Runs once over the S3-compatible and ObnoLor servers together, after both are
            // mapped.
            AfterStorageServerMapAction.SetDefault(storageServerRepository, storageServers.ToArray());

            // The result is an in-memory list, so any further querying of it happens in memory,
            // not in the database.
            return Ok(storageServers.AsEnumerable());
        }
    }
}
