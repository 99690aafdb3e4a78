/*
 * Exposes the job-status table as a read-only OData collection under JobStatuses, projecting
 * database rows to the JobStatus model inside the query; the only action is the parameterless Get,
 * guarded by ODataAuthorize.
 */
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("JobStatuses")]
    [ODataAuthorize]
    public class JobStatusesController : BaseODataController
    {
        public JobStatusesController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
            : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        /// <summary>
        /// Get job statuses
        /// </summary>
        /// <returns></returns>
        [ODataRoute]
        [EnableSecureQuery]
        [OpenApiOperation("GetJobStatuses")]
        public IQueryable<JobStatus> Get()
        {
            // ProjectTo folds the configured mapping into the LINQ expression, so the database
            // returns JobStatus shapes directly. The query is returned unexecuted, which lets the
            // framework compose further query operations onto it before it runs.
            return Database.job_status.ProjectTo<JobStatus>(Mapper.ConfigurationProvider);
        }
    }
}
