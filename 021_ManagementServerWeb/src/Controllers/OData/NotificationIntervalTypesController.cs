/*
 * Serves the notification interval types as a read-only OData collection under
 * NotificationIntervalTypes, open to any caller that passes ODataAuthorize, with no extra
 * permission attribute.
 */
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("NotificationIntervalTypes")]
    [ODataAuthorize]
    public class NotificationIntervalTypesController : BaseODataController
    {
        public NotificationIntervalTypesController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
            : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        /// <summary>
        /// Get notification interval types
        /// </summary>
        /// <returns></returns>
        [ODataRoute]
        [EnableSecureQuery]
        [OpenApiOperation("GetNotificationIntervalTypes")]
        public IQueryable<NotificationIntervalType> Get()
        {
            // The AutoMapper projection is built into the query, so only the
            // NotificationIntervalType shape is selected. The unexecuted IQueryable lets
            // filtering, ordering and paging be added before the database is queried.
            return Database.notification_interval_types.ProjectTo<NotificationIntervalType>(Mapper.ConfigurationProvider);
        }
    }
}
