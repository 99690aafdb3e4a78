/*
 * Lists, as an OData collection, only the groups the calling user may access. Callers need the
 * view, the edit or the access-all groups role. Unlike the other read controllers here, it takes
 * the OData query options itself. It passes them to the AutoMapper OData extension together with
 * the user's accessible-groups query, and the extension applies them while mapping group rows to
 * the Group model.
 */
using AutoMapper;
using AutoMapper.AspNet.OData;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Constants;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using Microsoft.OData;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("Groups")]
    [ODataAuthorize]
    public class GroupsController : BaseODataController
    {
        private readonly UserRepository userRepository;

        public GroupsController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, UserRepository userRepository)
            :base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.userRepository = userRepository;
        }

        [EnableSecureQuery(AllowedQueryOptions = AllowedQueryOptions.All)]
        [ODataRoute]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditGroups, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<Group>>))]
        [NSwag.Annotations.OpenApiOperation("GetGroups")]
        [NSwag.Annotations.OpenApiTags("Groups")]
        public async Task<IQueryable<Group>> GetAsync(ODataQueryOptions<Group> queryOptions)
        {
            // The user name from the provider is the only input to the accessibility filter, so
            // every query option works on a set that is already restricted.
            string username = UserProvider.GetName();

            // GetQueryAsync maps between the Group model and the group entity type, and applies
            // the options with the default null-propagation handling.
            var result = await userRepository
                .AccessibleGroups(username).GetQueryAsync<Group, group>(Mapper, queryOptions, HandleNullPropagationOption.Default);

            return result;
        }
    }
}
