/*
 * Serves the OData GET for storage servers cast to the S3-compatible type. It asks the
 * accessibility service for the S3-compatible servers the caller may see, optionally including the
 * default server. The used-space service then applies the OData query options and maps the
 * results. The mapped servers go through AfterStorageServerMapAction.SetDefault before they are
 * returned.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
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
    /// Shares the "StorageServers" controller name with the other list endpoints, so the action
    /// name and OData route attributes below are what tell them apart.
    /// </summary>
    [ControllerName("StorageServers")]
    public class ListAmazonS3CompatibleStorageServersEndpoint : ODataEndpointBaseSync.WithRequest<ODataQueryOptions<AmazonS3CompatibleStorageServer>, bool?>.WithResponse<ActionResult<IQueryable<AmazonS3CompatibleStorageServer>>>
    {
        /// <summary>
        /// Passed on to the used-space service, which does the mapping for this endpoint.
        /// </summary>
        private readonly IMapper mapper;
        /// <summary>
        /// Used only by the SetDefault step that runs after mapping.
        /// </summary>
        private readonly IStorageServerRepository storageServerRepository;
        private readonly AccessibilityService accessibilityService;
        private readonly IRecalculateUsedSpaceService recalculateUsedSpaceService;

        public ListAmazonS3CompatibleStorageServersEndpoint(
            IMapper mapper,
            IStorageServerRepository storageServerRepository,
            AccessibilityService accessibilityService,
            IRecalculateUsedSpaceService recalculateUsedSpaceService)
        {
            this.mapper = mapper;
            this.storageServerRepository = storageServerRepository;
            this.accessibilityService = accessibilityService;
            this.recalculateUsedSpaceService = recalculateUsedSpaceService;
        }

        /// <summary>
        /// This endpoint also admits "AccessAllStorageServers", which the other list endpoints in
        /// this folder do not list.
        /// </summary>
        [HttpGet]
        [ODataRoute(nameof(StorageServers) + "/StorageServer.AmazonS3CompatibleStorageServer")] // StorageServer with type cast
        [ActionName("GetStorageServersFromAmazonS3CompatibleStorageServers")] // avoid the name Get(ODataQueryOptions<AmazonS3CompatibleStorageServer>) because of Swagger UI operation name
        [AuthorizeAnyRole(
            "ViewCloudStorageAccounts",
            "ViewStorageServers",
            "ViewStorageServerDetails",
            "AccessAllStorageServers")]
        [EnableSecureQuery]
        [OpenApiOperation("GetAmazonS3CompatibleStorageServers")]
        [OpenApiTags("StorageServers")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListAmazonS3CompatibleStorageServersResponseExample))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<AmazonS3CompatibleStorageServer>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IQueryable<AmazonS3CompatibleStorageServer>> Handle(
            ODataQueryOptions<AmazonS3CompatibleStorageServer> queryOptions,
            [FromQuery] bool? includeDefaultStorageServerWithLimitedFieldsEvenIfNotAccessible = false)
        {
            // The bool? parameter defaults to false, but a request can still bind it to null, and
            // "?? false" treats that null as false.
            var accessibleAmazonS3CompatibleStorageServers = accessibilityService.GetAccessibleAmazonS3CompatibleStorageServers(
                includeDefaultStorageServerWithLimitedFieldsEvenIfNotAccessible ?? false);

            // The query options are handed on rather than applied here, so any filtering and
            // paging happen inside this service call.
            var storageServers = recalculateUsedSpaceService.GetStorageServersOptionallyWithUsedSpace(
                accessibleAmazonS3CompatibleStorageServers,
                mapper,
                queryOptions);

            // Runs on the mapped results, so it must come after the mapping call above.
            AfterStorageServerMapAction.SetDefault(storageServerRepository, storageServers);

            // AsQueryable exposes the results as the IQueryable the response type declares.
            return Ok(storageServers.AsQueryable());
        }
    }
}
