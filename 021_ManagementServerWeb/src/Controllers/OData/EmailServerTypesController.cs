/*
 * Publishes the stored email server types as a read-only OData collection for callers who hold the
 * view or the edit alerts role. AutoMapper projects each row to the web EmailServerType model,
 * which the using alias selects over the database type of the same name.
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
using EmailServerType = ManagementServer.Web.Common.Models.EmailServerType;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("EmailServerTypes")]
    [ODataAuthorize]
    public class EmailServerTypesController : BaseODataController
    {
        public EmailServerTypesController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator) :base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        [EnableSecureQuery]
        [ODataRoute()]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAlerts, ManagementServer.Common.PermissionConstants.EditAlerts)]
        [NSwag.Annotations.OpenApiOperation("GetEmailServerTypes")]
        public IQueryable<EmailServerType> Get()
        {
            // The projection is translated into the database query, and returning it unexecuted
            // lets later operators compose onto that same query.
            return Database.email_server_types.ProjectTo<EmailServerType>(Mapper.ConfigurationProvider);
        }
    }
}
