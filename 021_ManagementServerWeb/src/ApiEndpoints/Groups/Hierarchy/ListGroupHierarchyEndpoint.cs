/*
 * Lists the groups a user may reach as a flat list of tree items, keyed by the signed-in user's
 * name, for callers holding any one of three group-related permissions.
 */
using System.Collections.Generic;
using System.Linq;
using Ardalis.ApiEndpoints;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Security;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Groups.Hierarchy
{
    /// <summary>
    /// Handles GET api/Groups/Hierarchy: the groups the user can reach, each with its parent, for the
    /// Blazor UI's group pickers.
    /// </summary>
    public class ListGroupHierarchyEndpoint : BaseEndpointSync
    {
        private readonly UserRepository userRepository;
        /// <summary>
        /// Supplies the name of the user the request runs as.
        /// </summary>
        private readonly IUserProvider userProvider;

        public ListGroupHierarchyEndpoint(UserRepository userRepository, IUserProvider userProvider)
        {
            this.userRepository = userRepository;
            this.userProvider = userProvider;
        }

        [HttpGet("api/Groups/Hierarchy")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditGroups, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [OpenApiOperation("GetGroupHierarchy")]
        [OpenApiTags("Groups")]
        [ProducesStatus200OKResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public ActionResult<IEnumerable<TreeListItem>> Handle()
        {
            // The repository decides which groups the name reaches. Each item keeps GroupId as Id
            // and ParentGroupId as ParentId, so the hierarchy is rebuilt from those links and not
            // from the order. ToList materializes the result before it is returned.
            return this.userRepository.AccessibleGroups(this.userProvider.GetName())
                .Select(x => new TreeListItem { Id = x.GroupId, ParentId = x.ParentGroupId, Text = x.GroupName })
                .ToList();
        }
    }
}
