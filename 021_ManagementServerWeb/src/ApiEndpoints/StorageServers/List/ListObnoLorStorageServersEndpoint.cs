/*
 * Serves the OData GET for storage servers cast to the ObnoLor type. It projects every row of the
 * storage_servers table to ObnoLorStorageServer through AutoMapper, passes the result to
 * AfterStorageServerMapAction.SetDefault, and returns it.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Mapping.Actions;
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

namespace ManagementServer.Web.ApiEndpoints.StorageServers.List
{
    [ControllerName("StorageServers")]
    public class ListObnoLorStorageServersEndpoint : ODataEndpointBaseSync.WithResponse<ActionResult<IEnumerable<ObnoLorStorageServer>>>
    {
        /// <summary>
        /// Read directly; this endpoint has no accessibility service, so rows are not limited per
        /// caller.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IStorageServerRepository storageServerRepository;

        public ListObnoLorStorageServersEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            IStorageServerRepository storageServerRepository)
        {
            this.database = database;
            this.mapper = mapper;
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// Admits only two roles, fewer than the S3-compatible list endpoint.
        /// </summary>
        [HttpGet]
        [ODataRoute(nameof(StorageServers) + "/StorageServer.ObnoLorStorageServer")] // StorageServer with type cast
        [ActionName("GetStorageServersFromObnoLorStorageServers")] // avoid the name Get(ODataQueryOptions<ObnoLorStorageServer>) because of Swagger UI operation name
        [AuthorizeAnyRole(
            "ViewStorageServers",
            "ViewStorageServerDetails")]
        [EnableSecureQuery]
        [OpenApiOperation("GetObnoLorStorageServers")]
        [OpenApiTags("StorageServers")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListObnoLorStorageServersResponseExamples))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<ObnoLorStorageServer>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IEnumerable<ObnoLorStorageServer>> Handle()
        {
            // ProjectTo builds the mapping into the query, and ToArray runs it, so the database is
            // queried once, here. Handle takes no query options, so nothing is filtered in this
            // method.
            var storageServers = database.storage_servers.ProjectTo<ObnoLorStorageServer>(mapper.ConfigurationProvider).ToArray();

            // ToArray passes SetDefault a second array that holds the same elements.
            AfterStorageServerMapAction.SetDefault(storageServerRepository, storageServers.ToArray());

            // AsEnumerable matches the declared IEnumerable response type.
            return Ok(storageServers.AsEnumerable());
        }
    }
}
