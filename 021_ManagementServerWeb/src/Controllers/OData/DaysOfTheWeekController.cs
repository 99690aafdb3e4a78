/*
 * Publishes the days-of-the-week lookup table as a read-only OData collection for callers who hold
 * the view or the edit alerts role. Each row is projected to the DayOfTheWeek model by AutoMapper
 * as part of the database query.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using System.Linq;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("DaysOfTheWeek")]
    [ODataAuthorize]
    public class DaysOfTheWeekController : BaseODataController
    {
        public DaysOfTheWeekController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator) :base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        [EnableSecureQuery]
        [ODataRoute()]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAlerts, ManagementServer.Common.PermissionConstants.EditAlerts)]
        [NSwag.Annotations.OpenApiOperation("GetDaysOfTheWeek")]
        public IQueryable<DayOfTheWeek> Get()
        {
            // Returning the IQueryable unexecuted lets later query operators join the same
            // database query instead of filtering in memory.
            return Database.days_of_the_week.ProjectTo<DayOfTheWeek>(Mapper.ConfigurationProvider);
        }
    }
}
