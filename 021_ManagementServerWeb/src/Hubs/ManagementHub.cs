using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using KendoNET.DynamicLinq;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Hubs
{
    /// <inheritdoc />
    [Authorize]
    public class ManagementHub : Hub<IManagementHubClient>
    {
        private readonly AgentService agentService;
        private readonly ILogger<ManagementHub> logger;
        private readonly IMapper mapper;
        private readonly ManagementBroadcaster broadcaster;
        private readonly AccessibilityService accessibilityService;

        /// <inheritdoc />
        public ManagementHub(AgentService agentService, ILogger<ManagementHub> logger, IMapper mapper, ManagementBroadcaster managementBroadcaster, AccessibilityService accessibilityService)
        {
            this.agentService = agentService;
            this.logger = logger;
            this.mapper = mapper;
            broadcaster = managementBroadcaster;
            this.accessibilityService = accessibilityService;
        }

        /// <summary>
        ///     Invoked by connected clients to receive a list of <see cref="Agent" />s (backup servers).
        /// </summary>
        /// <param name="request">The Kendo request parameters.</param>
        /// <returns>The Kendo data source for <see cref="Agent" />s.</returns>
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        public DataSourceResult GetAgents(DataSourceRequest request)
        {
            // The latest request is kept on this connection's record in the broadcaster. The
            // record is absent if OnConnectedAsync never added this connection, and then the
            // request is not kept.
            var client = broadcaster.Client(Context.ConnectionId);
            if (client != null)
            {
                client.AgentsDataSourceRequest = request;
            }

            // Only agents this user may access are listed. The user name comes from the
            // authenticated connection.
            var username = Context.User.Identity.Name;
            var contacts = agentService.GetAccessible(username).ToAgents();

            // With no client sort, the newest last backup comes first, so paging runs over a
            // defined order.
            if (request.Sort == null || !request.Sort.Any())
            {
                contacts = contacts.OrderByDescending(a => a.LastBackupDate);
            }

            return contacts.ToDataSourceResult(request);
        }

        /// <summary>
        ///     Invoked by connected clients to receive the total number of connected and disconnected agents.
        /// </summary>
        /// <returns>A collection showing the total number of connected and disconnected agents.</returns>
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        public IEnumerable<ConnectedAgentViewModel> GetAgentTotalsByConnectedStatus()
        {
            var username = Context.User.Identity.Name;
            var agentTotalsByConnectedStatus = broadcaster.GetAgentTotalsByConnectedStatus(username);

            return agentTotalsByConnectedStatus;
        }

        /// <summary>
        ///     Invoked by connected clients to receive the job history of the accessible <see cref="Agent" />s.
        /// </summary>
        /// <param name="request">The Kendo request parameters.</param>
        /// <returns>The Kendo data source for the job history.</returns>
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.ViewJobHistory, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.EditBackupJobs, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        public DataSourceResult GetJobs(DataSourceRequest request)
        {
            var client = broadcaster.Client(Context.ConnectionId);
            if (client != null)
            {
                client.JobsDataSourceRequest = request;
            }

            var username = Context.User.Identity.Name;
            // The projection to JobHistory happens inside the query, so Kendo filters, sorts and
            // pages on JobHistory property names.
            var jobs = accessibilityService.GetAccessibleJobs(username)
                .Include(x => x.agent).Include(x => x.agent.group)
                .ProjectTo<JobHistory>(mapper.ConfigurationProvider);

            // With no client sort, the newest job start comes first, so pages follow a defined
            // order.
            if (request.Sort == null || !request.Sort.Any())
            {
                jobs = jobs.OrderByDescending(a => a.StartDateTime);
            }

            var data = jobs.ToDataSourceResult(request);
            return data;
        }

        /// <summary>
        ///     Invoked by connected clients to receive the job totals grouped by job type.
        /// </summary>
        /// <param name="request">The Kendo request parameters.</param>
        /// <returns>The Kendo data source for the job totals by type.</returns>
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        public DataSourceResult GetJobTotalsByType(DataSourceRequest request)
        {
            // This keeps the connection's latest totals request. The totals themselves are
            // computed by the broadcaster for this user.
            var client = broadcaster.Client(Context.ConnectionId);
            if (client != null)
            {
                client.JobTotalsByTypeDataSourceRequest = request;
            }

            var username = Context.User.Identity.Name;
            return broadcaster.GetJobTotalsByType(username, request);
        }

        /// <summary>
        ///     Invoked by connected clients to receive the job totals grouped by job status.
        /// </summary>
        /// <param name="request">The Kendo request parameters.</param>
        /// <returns>The Kendo data source for the job totals by status.</returns>
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        public DataSourceResult GetJobTotalsByStatus(DataSourceRequest request)
        {
            // This works like GetJobTotalsByType, but for the totals grouped by status.
            var client = broadcaster.Client(Context.ConnectionId);
            if (client != null)
            {
                client.JobTotalsByStatusDataSourceRequest = request;
            }

            var username = Context.User.Identity.Name;
            return broadcaster.GetJobTotalsByStatus(username, request);
        }

        public override Task OnConnectedAsync()
        {
            // The connection is registered with its user principal. The hub methods above look up
            // this record by connection id.
            logger.LogInformation($"Connected: Client = {Context.ConnectionId}, User = {Context.User.Identity.Name}");
            broadcaster.AddClient(Context.ConnectionId, Context.User);
            return base.OnConnectedAsync();
        }

        public override Task OnDisconnectedAsync(Exception exception)
        {
            logger.LogInformation($"Disconnected: Client = {Context.ConnectionId}");
            // Removing the record also drops every request kept for this connection.
            broadcaster.RemoveClient(Context.ConnectionId);
            return base.OnDisconnectedAsync(exception);
        }
    }
}
