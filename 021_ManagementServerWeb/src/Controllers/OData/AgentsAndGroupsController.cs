/*
 * Serves agents and groups to OData clients as one combined list of AgentGroup items, and lets
 * them create, update and delete groups. Reads load entity lists, either through the user
 * repository's accessible sets or straight from the database for a group's children. They then map
 * them in memory with AutoMapper, expanding only the navigation paths named in the request's
 * $expand. Writes check group access through UserService and validate keys and hierarchy rules.
 * Each successful write calls SaveChanges first and only then asks the management service to
 * invalidate its "group" cache.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using AutoMapper;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.OData
{
    /// <summary>
    /// Every action requires an authorized OData caller; routes are relative to the AgentsAndGroups
    /// prefix, with a group key written as ('{key}').
    /// </summary>
    [ODataAuthorize]
    [ODataRoutePrefix("AgentsAndGroups")]
    public class AgentsAndGroupsController : BaseODataController
    {
        /// <summary>
        /// Used only by Get, to limit the listing to the groups and agents the named user can
        /// reach.
        /// </summary>
        private readonly UserRepository userRepository;
        /// <summary>
        /// Each write creates a short-lived client from this factory, inside a using block, only to
        /// invalidate the "group" cache after a successful save.
        /// </summary>
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public AgentsAndGroupsController(IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            UserRepository userRepository,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory) : 
            base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.userRepository = userRepository;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        /// <summary>
        /// Gets a list of all agents and groups visible to the current user
        /// </summary>
        [ODataRoute]
        [EnableSecureQuery]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<AgentGroup>>))]
        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditAgents", "EditGroups", "AccessAllGroups")]
        [OpenApiOperation("GetAgentsAndGroups")]
        public IQueryable<AgentGroup> Get(ODataQueryOptions<AgentGroup> options)
        {
            // The caller's name scopes both repository queries below.
            var userName = UserProvider.GetName();
            // The includes load agents, users and Parent, which the mapping can read; ToList runs
            // the query here, so all later mapping works on in-memory objects.
            var groups = userRepository.AccessibleGroups(userName).Include(path => path.agents).Include(path => path.users).Include(path => path.Parent).ToList();
            var agents = userRepository.AccessibleAgents(userName).Include(path => path.group).ToList();

            // The null-conditional chain gives null when the request has no select or expand
            // clause; ProcessExpands turns that into an empty list.
            var namedProperties = ((options as ODataQueryOptions<AgentGroup>)?.SelectExpand?.SelectExpandClause)?.SelectedItems;
            // An empty prefix marks the paths as top level, such as "agents" rather than a dotted
            // path.
            var membersToExpand = ProcessExpands(namedProperties, "");

            return MapAndCombine(groups, agents, membersToExpand);
        }

        /// <summary>
        /// Gets a list of all the direct subgroups and agents in a group
        /// </summary>
        /// <param name="key">The group id</param>
        [HttpGet]
        [ODataRoute("('{key}')/Children")]
        [EnableSecureQuery]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<AgentGroup>>))]
        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditAgents", "EditGroups", "AccessAllGroups")]
        [OpenApiOperation("GetAgentGroupChildren")]
        public IQueryable<AgentGroup> GetChildren(ODataQueryOptions<AgentGroup> options, [FromRoute] string key)
        {
            // The key must parse as a non-zero long, so "abc" or "0" both end in 400 Bad Request.
            var isValid = long.TryParse(key, out var groupId);
            if (!isValid || groupId == 0)
            {
                throw new StatusCodeException((int)HttpStatusCode.BadRequest);
            }

            // The permission check runs before any data is loaded for the group.
            ValidateGroupPermission(groupId);
            
            // Only direct subgroups match, meaning rows whose ParentGroupId equals the key; deeper
            // descendants are not returned, and the user repository is not used here.
            var groups = Database.groups.Include(path => path.agents).Include(path => path.users).Include(path => path.Children)
                .Where(x => x.ParentGroupId == groupId).ToList();
            // Agents placed directly in the group; no includes are loaded for them.
            var agents = Database.agents.Where(x => x.GroupId == groupId).ToList();

            var namedProperties = ((options as ODataQueryOptions<AgentGroup>)?.SelectExpand?.SelectExpandClause)?.SelectedItems;
            var membersToExpand = ProcessExpands(namedProperties, "");

            return MapAndCombine(groups, agents, membersToExpand);
        }

        /// <summary>
        /// Creates a new agent group
        /// </summary>
        /// <param name="group">The agent group. This model is only partial as if one sets the agent group ID it will be ignored.</param>
        /// <returns>If successful the group created</returns>
        [HttpPost]
        [ODataRoute]
        [EnableSecureQuery]
        [AuthorizeAnyRole("EditGroups", "AccessAllGroups")]
        [ConsumesJson]
        [ProducesJson]
        [OpenApiOperation("AddAgentGroup")]
        [ProducesODataStatus201CreatedResponse(typeof(AgentGroup))]
        public IActionResult Post([FromBody] AgentGroup group)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // A new root group, with no parent, skips the access check; otherwise the caller must
            // be able to reach the parent or gets 403.
            if (group.ParentGroupId.HasValue)
            {
                var accessible = UserService.IsGroupAccessible(group.ParentGroupId.Value);
                if (!accessible)
                {
                    throw new StatusCodeException((int)HttpStatusCode.Forbidden);
                }
            }

            // Only name, description and parent are copied, so an id in the body is ignored; Add
            // returns the tracked entity, whose GroupId is filled in by SaveChanges.
            var g = Database.groups.Add(new group
            {
                GroupName = group.Name,
                Description = group.Description,
                ParentGroupId = group.ParentGroupId
            });

            // Each listed user is loaded by UserId; Single throws if an id matches no row.
            if (group.Users != null)
            {
                foreach (var user in group.Users)
                {
                    g.users.Add(Database.users.Single(x => x.UserId == user.UserId));
                }
            }

            // Cache invalidation follows the save, so it is skipped when SaveChanges throws.
            Database.SaveChanges();

            using (var client = managementServiceClientProxyFactory.Create())
            {
                client.InvalidateCache(new[] { "group" });
            }

            // The response reuses the request model with generated ids; for example, new group 42
            // under parent 7 gives "Group42" and "Group7".
            group.AgentGroupId = $"Group{g.GroupId}";
            group.ParentAgentGroupId = group.ParentGroupId.HasValue ? $"Group{group.ParentGroupId}" : null;
            group.GroupId = g.GroupId;
            return Created(group);
        }

        /// <summary>
        /// Updates an agent group
        /// </summary>
        /// <param name="key">The group id</param>
        /// <param name="group">The agent group. This model is only partial as if one sets the agent group ID it will be ignored.</param>
        [HttpPut]
        [ODataRoute("('{key}')")]
        [AuthorizeAnyRole("EditGroups", "AccessAllGroups")]
        [EnableSecureQuery]
        [ConsumesJson]
        [ProducesStatus204NoContentResponse]
        [OpenApiOperation("UpdateAgentGroup")]
        public IActionResult Put([FromRoute] string key, [FromBody] AgentGroup group)
        {
            // Same key rule as the other actions: a non-numeric or zero key gives 400.
            var isValid = long.TryParse(key, out var groupId);
            if (!isValid || groupId == 0)
            {
                throw new StatusCodeException((int)HttpStatusCode.BadRequest);
            }

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Only groups are updated through this endpoint; an entry of the agent kind is refused.
            if (group.Type == AgentGroupType.Agent)
            {
                throw new StatusCodeException((int)HttpStatusCode.NotImplemented);
            }
            // For example, URL key 5 with GroupId 6 in the body fails validation.
            if (groupId != group.GroupId)
            {
                throw new ValidationException("The key from the url must match the key of the entity in the body");
            }

            // Catches only direct self-parenting; deeper cycles are checked after the entity is
            // loaded.
            if (group.GroupId == group.ParentGroupId)
            {
                throw new ValidationException("Cannot set parent to the group itself.");
            }
            
            // Both the edited group and its new parent, when one is given, must be accessible, or
            // the call ends in 403.
            var isGroupAccessible = UserService.IsGroupAccessible(group.GroupId);
            if (!isGroupAccessible)
            {
                throw new StatusCodeException((int) HttpStatusCode.Forbidden);
            }

            if (group.ParentGroupId != null)
            {
                var hasAccess = UserService.IsGroupAccessible(group.ParentGroupId.Value);
                if (!hasAccess)
                {
                    throw new StatusCodeException((int) HttpStatusCode.Forbidden);
                }
            }

            // Users are loaded for the membership sync below, and Children for the cycle check.
            var g = Database.groups
                .Include(path => path.users)
                .Include(x => x.Children)
                .SingleOrDefault(x => x.GroupId == groupId);

            if (g == null)
            {
                return NotFound();
            }

            // Rejects a parent that lies anywhere below this group, which would form a loop, for
            // example group 5 moved under its grandchild 12.
            if (group.ParentGroupId != null)
            {
                var groupIdExistsInChildren = GroupIdExistsInChildren(group.ParentGroupId.Value, g.Children);
                if (groupIdExistsInChildren)
                {
                    throw new ValidationException("Cannot set parent to a child.");
                }
            }

            g.GroupName = group.Name;
            g.Description = group.Description;
            g.ParentGroupId = group.ParentGroupId;

            // Removals are collected first, because removing from g.users while enumerating it
            // would invalidate the enumerator.
            var usersToDelete = new List<user>();

            foreach (var user in g.users)
            {
                // A null Users list in the body removes every current user from the group.
                if (group.Users == null || group.Users.All(x => x.UserId != user.UserId))
                {
                    usersToDelete.Add(user);
                }
            }

            foreach (var user in usersToDelete)
            {
                g.users.Remove(user);
            }

            // Adds only users not already linked, so listing a current member leaves it unchanged.
            if (group.Users != null)
            {
                foreach (var user in group.Users)
                {
                    if (g.users.All(x => x.UserId != user.UserId))
                    {
                        g.users.Add(Database.users.Single(x => x.UserId == user.UserId));
                    }
                }
            }

            Database.Entry(g).State = EntityState.Modified;

            try
            {
                Database.SaveChanges();
                using (var client = managementServiceClientProxyFactory.Create())
                {
                    client.InvalidateCache(new[] { "group" });
                }
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!GroupExists(groupId))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }
            
            // Echoes the request model rather than the stored entity.
            return Updated(group);
        }

        /// <summary>
        /// Deletes an agent group
        /// </summary>
        /// <param name="key">The group id</param>
        [HttpDelete]
        [ODataRoute("('{key}')")]
        [AuthorizeAnyRole("EditGroups", "AccessAllGroups")]
        [EnableSecureQuery]
        [ProducesStatus204NoContentResponse]
        [OpenApiOperation("DeleteAgentGroup")]
        public IActionResult Delete([FromRoute] string key)
        {
            var isValid = long.TryParse(key, out var groupId);
            if (!isValid || groupId == 0)
            {
                throw new StatusCodeException((int)HttpStatusCode.BadRequest);
            }

            // Existence is checked before access, so a missing group gives 404 whatever the
            // caller's rights.
            var group = Database.groups.Find(groupId);
            if (group == null)
            {
                return NotFound();
            }

            var isGroupAccessible = UserService.IsGroupAccessible(groupId);
            if (!isGroupAccessible)
            {
                throw new StatusCodeException((int)HttpStatusCode.Forbidden);
            }

            // Single throws if the "Default Group" setting row is missing; its text value is
            // converted to a long id.
            var defaultGroupSetting = Database.application_settings.Single(s => s.SettingName == "Default Group");
            var defaultGroupId = Convert.ToInt64(defaultGroupSetting.SettingValue);

            if (groupId == defaultGroupId)
            {
                throw new ValidationException(LocalizedText.DeleteDefaultGroupError);
            }

            // Only empty leaf groups can be deleted: subgroups and agents must be moved out first.
            if (Database.groups.Any(g => g.ParentGroupId == groupId))
            {
                throw new ValidationException(LocalizedText.DeleteGroupWithSubgroupError);
            }

            if (Database.agents.Any(a => a.GroupId == groupId))
            {
                throw new ValidationException(LocalizedText.DeleteGroupWithAgentsError);
            }

            Database.groups.Remove(group);
            Database.SaveChanges();
            using (var client = managementServiceClientProxyFactory.Create())
            {
                client.InvalidateCache(new[] { "group" });
            }

            return NoContent();
        }

        /// <summary>
        /// True when at least one row has the key; used after a concurrency failure to tell a
        /// deleted row from a conflicting edit.
        /// </summary>
        private bool GroupExists(long key)
        {
            return Database.groups.Count(e => e.GroupId == key) > 0;
        }

        /// <summary>
        /// ProjectTo runs over the in-memory lists, and the expand paths are passed as explicit
        /// members to expand so navigation data is filled only when requested.
        /// </summary>
        private IQueryable<AgentGroup> MapAndCombine(List<group> groups, List<agent> agents, List<string> membersToExpand)
        {
            var mappedGroups = Mapper.ProjectTo<AgentGroup>(groups.AsQueryable(), null, membersToExpand.ToArray()).ToList();
            var mappedAgents = Mapper.ProjectTo<AgentGroup>(agents.AsQueryable(), null, membersToExpand.ToArray()).ToList();

            foreach (var agent in mappedAgents)
            {
                // Compares versions numerically: "19.0.5" gives false and "19.1.2" gives true; a
                // null version gives false, while an unparsable string makes the Version
                // constructor throw.
                agent.CanViewRunningJobStatus = agent.BackupClientVersionNumber != null && new Version(agent.BackupClientVersionNumber) >= new Version(19, 1);
                // One query per agent; the note with the latest CreationDate becomes LastNote, and
                // agents with no notes keep the mapped value.
                var agentNote = Database.agent_notes.Where(x => x.AgentId == agent.AgentId).OrderByDescending(x => x.CreationDate).FirstOrDefault();
                if (agentNote != null)
                {
                    agent.LastNote = agentNote.Note;
                }
            }

            // Groups come before agents; the in-memory queryable lets the OData query options run
            // over the combined list.
            var merged = mappedGroups.Concat(mappedAgents);
            return merged.AsQueryable();
        }

        /// <summary>
        /// Depth-first search of the subtree under children; it returns true at the first match.
        /// Each visited child's own children are reloaded with one database query each. For
        /// example, with children 8 and, below 8, 12, searching for 12 returns true on the second
        /// level.
        /// </summary>
        private bool GroupIdExistsInChildren(long groupId, ICollection<group> children)
        {
            foreach (var child in children)
            {
                if (child.GroupId == groupId)
                {
                    return true;
                }

                var subChildren = Database.groups
                    .Include(x => x.Children)
                    .Single(x => x.GroupId == child.GroupId)
                    .Children;

                var exists = GroupIdExistsInChildren(groupId, subChildren);
                if (exists)
                {
                    return true;
                }
            }

            return false;
        }

        
        /// <summary>
        /// Turns nested $expand items into dotted paths; for example, $expand=agents($expand=group)
        /// gives "agents" and "agents.group". Plain $select items are ignored.
        /// </summary>
        private List<string> ProcessExpands(IEnumerable<Microsoft.OData.UriParser.SelectItem>? items, string parentNavPath = "")
        {
            var expanded = new List<string>();

            if (items == null)
            {
                return expanded;
            }

            foreach (var item in items)
            {
                if (item is Microsoft.OData.UriParser.ExpandedNavigationSelectItem select)
                {
                    var current = (item as Microsoft.OData.UriParser.ExpandedNavigationSelectItem);
                    // Takes the identifier of the first segment of the navigation path, which
                    // becomes the name at this level.
                    var navProp = ((current as Microsoft.OData.UriParser.ExpandedReferenceSelectItem)?.PathToNavigationProperty)?.FirstSegment?.Identifier;
                    expanded.Add(parentNavPath + navProp);
                    // Recurses into nested expands with this level's name and a dot as the new
                    // prefix, appending their paths after the parent's.
                    var subMembers = ProcessExpands(current?.SelectAndExpand?.SelectedItems, parentNavPath + navProp + ".");
                    expanded = expanded.Concat(subMembers).ToList();
                }
            }

            return expanded;
        }

    }
}
