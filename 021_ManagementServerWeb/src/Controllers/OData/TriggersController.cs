/*
 * Manages alert triggers, which are stored as action rows, through list, single read, create,
 * update and delete endpoints. The list uses the per-client UserTriggers query and projects it to
 * Trigger. Single reads, updates and deletes use the inherited trigger checks:
 * ValidateTriggerPermission for reads, and IsTriggerAccessible for writes, which answers 403 when
 * it returns false. Before saving, create and update check every agent and group named in the
 * body. They then map the Trigger to a service-layer Action and set its type name from the single
 * action type row. The Action goes to ActionRepository with the caller's name, and what the
 * repository returns is mapped back for the response.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataAuthorize]
    [ODataRoutePrefix("Triggers")]
    public class TriggersController : BaseODataController
    {
        /// <summary>
        /// Performs trigger inserts and updates under the caller's name; reads and deletes go
        /// straight to the database instead.
        /// </summary>
        private readonly ActionRepository actionRepository;

        public TriggersController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            ActionRepository actionRepository
            ) : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.actionRepository = actionRepository;
        }

        /// <summary>
        /// Get the triggers the user is authorized to see.
        /// </summary>
        /// <response code="200">OK</response>
        [HttpGet]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewAlerts", "EditAlerts")]
        [OpenApiOperation("GetTriggers")]
        public IQueryable<Trigger> Get()
        {
            var clientName = UserProvider.GetName();
            // ProjectTo builds the mapping into the query itself, so the result stays an
            // IQueryable and OData query options can still be composed onto it.
            return Database.UserTriggers(clientName)
                           .ProjectTo<Trigger>(Mapper.ConfigurationProvider);
        }

        /// <summary>
        /// Get a single trigger by id.
        /// </summary>
        /// <response code="200">OK</response>
        [ODataRoute("({key})")]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewAlerts", "EditAlerts")]
        [OpenApiOperation("GetTrigger")]
        public Trigger Get([FromRoute] long key)
        {
            // Existence is checked before permission, so an unknown id gives 404 rather than
            // whatever the permission check does.
            var action = Database.actions.SingleOrDefault(x => x.ActionId == key);

            if (action == null)
            {
                throw new StatusCodeException(404);
            }

            ValidateTriggerPermission(key);

            return Mapper.Map<action, Trigger>(action);
        }

        /// <summary>
        /// Update a trigger by id.
        /// </summary>
        /// <response code="204">No Content</response>
        [ODataRoute("({key})")]
        [Authorize(Roles = "EditAlerts")]
        [ConsumesJson]
        [OpenApiOperation("UpdateTrigger")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Put([FromRoute] long key, [FromBody] Trigger update)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Example: PUT Triggers(12) with ActionId 13 in the body throws ValidationException
            // before any access check.
            if (key != update.ActionId)
            {
                throw new ValidationException("The key from the url must match the key of the entity in the body");
            }

            // Accessibility is checked against the stored trigger identified by the key; a false
            // result ends the request with 403.
            if (!IsTriggerAccessible(key))
            {
                throw new StatusCodeException(403);
            }

            // Every agent and group named in the body is checked before the mapping and save
            // below, so the checks cover the new membership rather than the stored one.
            foreach (var agentId in update.Agents.Select(x => x.AgentId))
            {
                HttpEndpointPermissionsValidator.ValidateAgentPermission(agentId);
            }

            foreach (var groupId in update.Groups.Select(x => x.GroupId))
            {
                ValidateGroupPermission(groupId);
            }

            var action = Mapper.Map<Trigger, Service.BLL.Action>(update);
            // Single requires the action_types table to hold exactly one row and throws on zero or
            // several; every trigger gets that row's name.
            action.ActionTypeName = Database.action_types.Single().Name;
            var clientName = UserProvider.GetName();

            try
            {
                // The repository's returned Action replaces the local one, so the response
                // reflects what was stored rather than what was sent.
                action = actionRepository.UpdateAction(clientName, action);
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure on a trigger that no longer exists becomes 404; otherwise
                // the exception is rethrown.
                if (!ActionExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            update = Mapper.Map<Service.BLL.Action, Trigger>(action);

            return Updated(update);
        }

        /// <summary>
        /// Add a new trigger.
        /// </summary>
        /// <response code="201">Create</response>
        [HttpPost]
        [ODataRoute]
        [Authorize(Roles = "EditAlerts")]
        [EnableSecureQuery]
        [ConsumesJson]
        [OpenApiOperation("CreateTrigger")]
        [ProducesODataStatus201CreatedResponse(typeof(Trigger))]
        public IActionResult Post([FromBody] Trigger trigger)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Post performs the same agent and group checks as Put, but has no key to match and no
            // accessibility check, since the trigger does not yet exist.
            foreach (var agentId in trigger.Agents.Select(x => x.AgentId))
            {
                HttpEndpointPermissionsValidator.ValidateAgentPermission(agentId);
            }

            foreach (var groupId in trigger.Groups.Select(x => x.GroupId))
            {
                ValidateGroupPermission(groupId);
            }

            var action = Mapper.Map<Trigger, Service.BLL.Action>(trigger);
            action.ActionTypeName = Database.action_types.Single().Name;
            var clientName = UserProvider.GetName();

            // The response is built from the Action that AddAction returns, not from the request
            // body.
            action = actionRepository.AddAction(clientName, action);
            trigger = Mapper.Map<Service.BLL.Action, Trigger>(action);

            // The created trigger is wrapped as a one-element SingleResult and returned with
            // status 201.
            return StatusCode(201, SingleResult.Create(new[] { trigger }.AsQueryable()));
        }

        /// <summary>
        /// Delete a trigger by id.
        /// </summary>
        /// <response code="204">No Content</response>
        [ODataRoute("({key})")]
        [Authorize(Roles = "EditAlerts")]
        [OpenApiOperation("DeleteTrigger")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Delete([FromRoute] long key)
        {
            // The related collections are loaded in the same query, so the context tracks them
            // when the action is removed below.
            var action = Database.actions.Include(path => path.agents)
                                         .Include(path => path.groups)
                                         .Include(path => path.jobStatuses)
                                         .Include(path => path.notifications)
                                         .SingleOrDefault(x => x.ActionId == key);

            // A missing trigger gives 404 before accessibility is checked; an existing but
            // inaccessible one gives 403.
            if (action == null)
            {
                return NotFound();
            }

            if (!IsTriggerAccessible(key))
            {
                throw new StatusCodeException(403);
            }

            Database.actions.Remove(action);
            Database.SaveChanges();

            return NoContent();
        }

        private bool ActionExists(long key)
        {
            // Used only after a concurrency failure in Put, to separate a deleted trigger from a
            // conflicting edit.
            return Database.actions.Count(e => e.ActionId == key) > 0;
        }
    }
}
