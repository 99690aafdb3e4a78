/*
 * Handles an OData PATCH on one group. It checks that the caller can reach the group, applies the
 * partial update to the tracked database entity, and then validates the result. Changes are saved
 * only if every check passes. After saving, the management service's group cache is invalidated
 * and the entity is mapped back to the API model. The descendant search runs one query for each
 * child it visits.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.ApiEndpoints.Groups.Update.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Update
{
    [ControllerName("Groups")]
    public class UpdateGroupEndpoint : ODataEndpointBaseSync.WithRequest<long, Microsoft.AspNet.OData.Delta<Group>>.WithResponse<IActionResult>
    {
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase database;
        private readonly UserService userService;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public UpdateGroupEndpoint(IMapper mapper, ManagementServerDatabase database, UserService userService, ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.mapper = mapper;
            this.database = database;
            this.userService = userService;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        /// <summary>
        /// Validation happens after the patch is applied to the tracked entity. Each early return
        /// therefore leaves modified but unsaved values on it, and only the SaveChanges call
        /// further down writes them.
        /// </summary>
        [HttpPatch]
        [ODataRoute("Groups({key})")]
        [ActionName("PatchGroup")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditGroups)]
        [EnableSecureQuery]
        [OpenApiOperation("PatchGroup")]
        [OpenApiTags("Groups")]
        [OpenApiRequestExample(typeof(Microsoft.AspNet.OData.Delta<Group>), typeof(PatchGroupRequestExample))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(PatchGroupResponseExample))]
        [ConsumesJson]
        [ProducesJson]
        [RequiresValidModelState]
        [ProducesStatus200OKResponse(typeof(Common.Models.Group))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The group was not found.")]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromRoute] long key, [FromBody] Microsoft.AspNet.OData.Delta<Group> request)
        {
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            // Access is checked before the group is loaded, so an unreachable group gets 403
            // rather than 404.
            if (!userService.IsGroupAccessible(key))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // look up the existing group
            var existingGroup = database.groups.Include(x => x.Children).SingleOrDefault(x => x.GroupId == key) ?? throw new Service.BLL.Exceptions.GroupIdNotFoundException(key);

            // patch the database model with the request
            request.Patch(existingGroup);

            // The delta can carry a GroupId, so after patching, the entity's id may no longer
            // match the route key.
            if (key != existingGroup.GroupId)
            {
                return ValidationProblem("The key from the url must match the key of the entity in the body");
            }

            if (key == existingGroup.ParentGroupId)
            {
                return ValidationProblem("Cannot set parent to the group itself.");
            }

            // Moving a group also needs access to the new parent. A null parent skips this check.
            if (existingGroup.ParentGroupId != null && !userService.IsGroupAccessible(existingGroup.ParentGroupId.Value))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            if (existingGroup.ParentGroupId != null)
            {
                if (existingGroup == null)
                {
                    return NotFound();
                }

                // Blocks cycles. For example, if group 1 has child 2 and group 2 has child 3,
                // setting 1's parent to 3 is caught two levels down.
                var isInChildren = GroupIdExistsInChildren(existingGroup.ParentGroupId.Value, existingGroup.Children);
                if (isInChildren)
                {
                    return ValidationProblem("Cannot set parent to a child.");
                }
            }

            // Saving comes before the cache invalidation, so a reload by the management service
            // sees the updated rows.
            database.SaveChanges();

            using (var proxy = managementServiceClientProxyFactory.Create())
            {
                proxy.InvalidateCache(new[] { "group" });
            }

            // return the updated group
            var result = mapper.Map<group, Group>(existingGroup);
            return Updated(result);
        }

        /// <summary>
        /// Depth-first search over the descendants. It compares each child's id with groupId, then
        /// loads that child's children with a fresh query and recurses. It returns true on the
        /// first match, and false once every branch, or an empty collection, is exhausted.
        /// </summary>
        private bool GroupIdExistsInChildren(long groupId, ICollection<group> children)
        {
            foreach (var child in children)
            {
                if (child.GroupId == groupId)
                {
                    return true;
                }

                // Single throws if the child row no longer exists when it is queried.
                var newChildren = database.groups.Include(x => x.Children).Single(x => x.GroupId == child.GroupId).Children;

                var result = GroupIdExistsInChildren(groupId, newChildren);

                if (result)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
