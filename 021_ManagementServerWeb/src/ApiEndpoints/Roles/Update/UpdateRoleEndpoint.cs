/*
 * Applies a PATCH request to one role chosen by its key and saves it. The stored role is loaded
 * and mapped into the API Role model. The listed properties are checked so the client cannot alter
 * them, and the client's delta is applied and validated again. The result is then mapped back onto
 * the same entity, stamped and saved. When the patch sets Default to true, any role already marked
 * as default is cleared first, so one save writes both rows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Roles;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using Role = ManagementServer.Web.Common.Models.Roles.Role;

namespace ManagementServer.Web.ApiEndpoints.Roles.Update
{
    [ControllerName("Roles")]
    public class UpdateRoleEndpoint : ODataEndpointBaseSync.WithRequest<long, Delta<Role>>.WithResponse<IActionResult>
    {
        #region Private Members
        /// <summary>
        /// Maps in both directions: the stored role to the API model for patching, then the API
        /// model back onto the stored entity.
        /// </summary>
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase database;
        /// <summary>
        /// Supplies the UTC time written to LastModified on every successful update.
        /// </summary>
        private readonly IDateTimeProvider dateTimeProvider;
        #endregion

        #region Constructors
        public UpdateRoleEndpoint(
            IMapper mapper,
            ManagementServerDatabase database,
            IDateTimeProvider dateTimeProvider)
        {
            this.mapper = mapper;
            this.database = database;
            this.dateTimeProvider = dateTimeProvider;
        }
        #endregion

        #region Override
        /// <summary>
        /// Updates a role.
        /// </summary>
        [AcceptVerbs("PATCH")]
        [HttpPatch]
        [ODataRoute("Roles({key})")]
        [ActionName("PatchRole")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditRoles)]
        [ConsumesJson]
        [OpenApiRequestExample(typeof(Delta<Role>), typeof(UpdateRoleRequestExamplesProvider))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404RoleNotFoundResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("UpdateRole")]
        [OpenApiTags("Roles")]
        public override IActionResult Handle([FromRoute] long key, [FromBody] Delta<Role> patch)
        {
            // Rejects a body that failed binding before any database read happens.
            if (!ModelState.IsValid)
                return ValidationProblem(ModelState);

            // Looks the role up by its key; an unknown key ends the request with 404 and nothing
            // is changed.
            var databaseRole = database.roles.Find(key);
            if (databaseRole == null)
                return NotFound();

            // The delta is typed on the API model, so it is applied to this mapped copy rather
            // than to the entity itself.
            var mappedRole = mapper.Map<role, Role>(databaseRole);

            // Make sure that client has not changed any read-only properties
            var readonlyFields = new List<string>()
            {
                nameof(Role.RoleName),
                nameof(Role.Description),
                nameof(Role.Default),

                // permissions
                nameof(Role.ViewAgentsAndGroups),
                nameof(Role.ViewUsers),
                nameof(Role.ViewRoles),
                nameof(Role.ViewAlerts),
                nameof(Role.ViewDashboard),
                nameof(Role.ViewReports),
                nameof(Role.ViewBackupJobs),
                nameof(Role.ViewBackupLogs),
                nameof(Role.ViewJobHistory),
                nameof(Role.ViewSettings),
                nameof(Role.ViewCloudStorageAccounts),
                nameof(Role.ViewStorageServers),
                nameof(Role.ViewStorageServerDetails),
                nameof(Role.ViewStorageServerGroups),
                nameof(Role.EditGroups),
                nameof(Role.EditUsers),
                nameof(Role.EditRoles),
                nameof(Role.EditAlerts),
                nameof(Role.EditReports),
                nameof(Role.EditAgents),
                nameof(Role.EditDashboard),
                nameof(Role.EditBackupJobs),
                nameof(Role.EditSettings),
                nameof(Role.EditCloudStorageAccounts),
                nameof(Role.EditStorageServers),
                nameof(Role.EditStorageServerGroups),
                nameof(Role.StartBackupJobs),
                nameof(Role.CreateRestoreJobs),
                nameof(Role.StopJobs),
                nameof(Role.AccessAllGroups),
                nameof(Role.AccessAllStorageServerGroups),
                nameof(Role.AccessAllStorageServers),
                nameof(Role.ResetUserPasswords),
            };

            // Any errors this records in ModelState are caught by the check below, which returns
            // before the patch is applied.
            ValidateReadOnlyFields(patch, mappedRole, readonlyFields);
            if (!ModelState.IsValid)
                return ValidationProblem(ModelState);

            // Copies only the properties present in the request body onto the mapped role; every
            // other property keeps the value read from the database.
            patch.Patch(mappedRole);

            // Validates the merged result, so rules are checked against the full role, not only
            // the properties that were sent.
            var validationSuccess = TryValidateModel(mappedRole);
            if (validationSuccess == false)
                return ValidationProblem(ModelState);

            // Lists the properties the body set, whether or not their values differ from the
            // stored ones.
            var changedProperties = patch.GetChangedPropertyNames();

            // set new default to false for previous default
            // database has index for unique defaults, so we must make sure database is in valid state before
            // saving new default, otherwise exception
            if (changedProperties.Contains(nameof(Role.Default)) && mappedRole.Default)
            {
                // The flag is cleared on the loaded entity, and the SaveChanges call below writes
                // it together with the edited role.
                var defaultRole = database
                    .roles
                    .FirstOrDefault(x => x.Default == true);

                if (defaultRole != null)
                    defaultRole.Default = false;
            }

            // update into existing database entity
            mapper.Map(mappedRole, databaseRole);
            // Stamped after mapping, so it is the last value written to the entity before saving.
            databaseRole.LastModified = dateTimeProvider.UtcNow;

            database.SaveChanges();

            // Returns the patched API model; the endpoint declares 204 No Content as its success
            // response.
            return Updated(mappedRole);
        }
        #endregion
    }
}
