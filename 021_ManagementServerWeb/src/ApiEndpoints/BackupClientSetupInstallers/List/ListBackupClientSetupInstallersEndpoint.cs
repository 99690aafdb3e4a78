/*
 * Serves the OData collection of backup client setup installers to callers with the
 * view-agents-and-groups permission. Handle takes the repository's file query, projects it to the
 * BackupClientSetupInstaller API model through AutoMapper, and returns it as a query. The
 * attributes bind the route, the authorization, the secure query handling and the documented
 * responses, including the example provider for the 200 body.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.List.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Repositories;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.BackupClientSetupInstallers.List
{
    [ControllerName("BackupClientSetupInstallers")]
    public class ListBackupClientSetupInstallersEndpoint : ODataEndpointBaseSync.WithRequest<ODataQueryOptions<BackupClientSetupInstaller>>.WithResponse<IQueryable<BackupClientSetupInstaller>>
    {
        private readonly BackupClientSetupInstallersRepository repository;
        private readonly IMapper mapper;

        public ListBackupClientSetupInstallersEndpoint(BackupClientSetupInstallersRepository repository, IMapper mapper)
        {
            this.repository = repository;
            this.mapper = mapper;
        }

        [HttpGet]
        [ODataRoute("BackupClientSetupInstallers")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups)]
        [EnableSecureQuery]
        [ActionName("Get")]
        [OpenApiOperation("GetBackupClientSetupInstallers")]
        [OpenApiTags(nameof(BackupClientSetupInstallers))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListBackupClientSetupInstallersResponseExample))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<BackupClientSetupInstaller>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IQueryable<BackupClientSetupInstaller> Handle(ODataQueryOptions<BackupClientSetupInstaller> queryOptions)
        {
            // ProjectTo uses the mapper's configuration to add the mapping as a projection inside
            // the query expression, so no rows are read here. The returned IQueryable stays
            // deferred until something enumerates it.
            return repository.GetFiles().ProjectTo<BackupClientSetupInstaller>(mapper.ConfigurationProvider);
        }
    }
}
