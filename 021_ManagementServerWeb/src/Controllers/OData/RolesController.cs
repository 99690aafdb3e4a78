/*
 * Lists, reads, creates and deletes roles. Reads need ViewRoles or EditRoles, while create and
 * delete need EditRoles. Creating a default role demotes the current default in the same save.
 * Deletion refuses the default role, and refuses an edit-capable role when no other edit-capable
 * role has an active user. Both refusals are reported as validation problems.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Roles;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("Roles")]
    [ODataAuthorize]
    public class RolesController : BaseODataController
    {
        public RolesController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
            : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }


        /// <summary>
        /// Get manager's roles
        /// </summary>
        /// <returns>List of roles</returns>
        [HttpGet]
        [EnableSecureQuery]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewRoles, ManagementServer.Common.PermissionConstants.EditRoles)]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<Role>>))]
        [OpenApiResponseExample(200, typeof(GetRolesResponseExample))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("GetRoles")]
        public IQueryable<Role> Get()
        {
            // The query is returned unexecuted, so the framework can apply query options to the
            // projected roles in the database.
            return Database.roles.ProjectTo<Role>(Mapper.ConfigurationProvider);
        }


        /// <summary>
        /// Gets a role specified by its ID
        /// </summary>
        /// <param name="key">Id of the role</param>
        /// <returns></returns>
        [HttpGet]
        [ODataRoute("({key})")]
        [EnableSecureQuery]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewRoles, ManagementServer.Common.PermissionConstants.EditRoles)]
        [OpenApiResponseExample(200, typeof(CreateRoleResponseExample))]
        [ProducesStatus200OKResponse(typeof(Role))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [OpenApiOperation("GetRole")]
        public SingleResult<Role> Get([FromRoute] long key)
        {
            // The Where on the key yields at most one row, and SingleResult marks it as a single
            // entity for OData rather than a collection.
            return SingleResult.Create(
                Database.roles
                    .Where(role => role.RoleId == key)
                    .ProjectTo<Role>(Mapper.ConfigurationProvider));
        }


        /// <summary>
        /// Create new role
        /// </summary>
        /// <param name="role">Role details</param>
        /// <returns></returns>
        [HttpPost]
        [ODataRoute]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.EditRoles)]
        [ConsumesJson]
        [OpenApiRequestExample(typeof(CreateRoleRequest), typeof(CreateRoleRequestExample))]
        [OpenApiResponseExample(201, typeof(CreateRoleResponseExample))]
        [ProducesODataStatus201CreatedResponse(typeof(Role))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("CreateRole")]
        public IActionResult Post([FromBody] CreateRoleRequest role)
        {
            // Invalid bodies return a validation problem before the database is touched.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            if (role.Default)
            {
                // Only the first default role found is demoted. The change is tracked and saved
                // together with the new role at the SaveChanges below.
                var defaultRole = Database.roles.FirstOrDefault(x => x.Default);

                if (defaultRole is not null)
                {
                    // There can be only one default role, those make the currently default one not default anymore
                    defaultRole.Default = false;
                }
            }

            // Mapping happens after the demotion, so when the request sets Default, the new row is
            // the only default once saved.
            var dbRole = Mapper.Map<CreateRoleRequest, role>(role);

            Database.roles.Add(dbRole);
            // One SaveChanges inserts the new role and writes the demotion together, so the new
            // role's generated id is known for the response.
            Database.SaveChanges();

            // The saved entity is mapped back to the Role model for the body of the 201 response.
            return Created(Mapper.Map<role, Role>(dbRole));
        }


        /// <summary>
        /// Delete an existing role
        /// </summary>
        /// <param name="key">Id of te role to delete</param>
        /// <returns></returns>
        [HttpDelete]
        [ODataRoute("({key})")]
        [Authorize(Roles = ManagementServer.Common.PermissionConstants.EditRoles)]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404RoleNotFoundResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("DeleteRole")]
        public IActionResult Delete([FromRoute] long key)
        {
            // Find looks up the role by primary key, and an unknown id gives 404.
            var role = Database.roles.Find(key);

            if (role is null)
            {
                return NotFound();
            }

            // The default role cannot be deleted here. Creating a new default role through Post
            // demotes it.
            if (role.Default)
            {
                ModelState.AddModelError(string.Empty, Resources.Resources.ARoleCanNotDeleteDefault);
                return ValidationProblem(ModelState);
            }

            if (role.EditRoles)
            {
                // If the role that will be deleted is the last edit-role, those block the deletion:
                // we must guarantee that the Manager app will always have at least one edit-role available
                var  otherEditRolesExist = Database.roles
                    .Where(x => x.users.Any(y => y.Enabled && y.IsApproved && !y.IsLockedOut))
                    .Any(x => x.RoleId != key && x.EditRoles);

                // The role being deleted is excluded by id, so its own active users do not satisfy
                // the check.
                if (!otherEditRolesExist)
                {
                    ModelState.AddModelError(string.Empty, "At least one role with permissions to edit roles must exist.");
                    return ValidationProblem(ModelState);
                }
            }

            // Remove marks the role for deletion and SaveChanges commits it. On success the action
            // returns 204.
            Database.roles.Remove(role);
            Database.SaveChanges();

            return NoContent();
        }
    }
}
