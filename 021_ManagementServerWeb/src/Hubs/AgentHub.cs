using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Filters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Hubs
{
    /// <summary>
    /// The management service's end of the hubs. The service opens one connection per connected
    /// agent at <c>/AgentHub?agentGuid=&lt;guid&gt;</c> (the base of its HubConnectionUrl setting
    /// without "/signalr") and reports there that a job of that agent changed ("UpdateJob" with the
    /// job id) and that the agent disconnected ("AgentDisconnected"). Each report is read back from
    /// the database and pushed by the <see cref="ManagementBroadcaster" /> to the browsers'
    /// <see cref="ManagementHub" /> connections that may see the agent.
    /// The service's hub client signs in as nobody, so this hub lets anonymous connections in, but
    /// only from the addresses in the AdminSafeList setting (the service runs on this machine); a
    /// connection from elsewhere is closed at once. Nothing is returned to the caller.
    /// </summary>
    [AllowAnonymous]
    public class AgentHub : Hub
    {
        private readonly ManagementServerDatabase context;
        private readonly IMapper mapper;
        private readonly ManagementBroadcaster broadcaster;
        private readonly IConfiguration configuration;
        private readonly ILogger<AgentHub> logger;

        public AgentHub(ManagementServerDatabase context, IMapper mapper, ManagementBroadcaster broadcaster, IConfiguration configuration, ILogger<AgentHub> logger)
        {
            this.context = context;
            this.mapper = mapper;
            this.broadcaster = broadcaster;
            this.configuration = configuration;
            this.logger = logger;
        }

        public override Task OnConnectedAsync()
        {
            var remoteIp = Context.GetHttpContext()?.Connection.RemoteIpAddress;
            if (remoteIp == null || !ClientIpCheckActionFilter.IsSafeListed(remoteIp, configuration["AdminSafeList"]))
            {
                logger.LogWarning("Agent hub connection refused from {RemoteIp}: not in AdminSafeList.", remoteIp);
                Context.Abort();
                return Task.CompletedTask;
            }

            logger.LogInformation("Agent hub connected: Client = {ConnectionId}, Agent = {AgentGuid}", Context.ConnectionId, AgentGuid);
            return base.OnConnectedAsync();
        }

        /// <summary>A job of the connection's agent was added or changed.</summary>
        public void UpdateJob(long jobId)
        {
            var job = context.job_history
                .Include(x => x.agent).Include(x => x.agent.group)
                .Where(x => x.JobId == jobId)
                .ProjectTo<JobHistory>(mapper.ConfigurationProvider)
                .SingleOrDefault();
            if (job == null)
            {
                logger.LogWarning("UpdateJob: job {JobId} is not in the database.", jobId);
                return;
            }

            broadcaster.OnJobUpdated(job);
        }

        /// <summary>The connection's agent disconnected from the management service.</summary>
        public void AgentDisconnected()
        {
            var agentGuid = AgentGuid;
            var agent = agentGuid == null ? null : context.agents.Where(x => x.AgentGuid == agentGuid.Value).ToAgents().SingleOrDefault();
            if (agent == null)
            {
                logger.LogWarning("AgentDisconnected: agent {AgentGuid} is not in the database.", agentGuid);
                return;
            }

            broadcaster.OnAgentUpdated(agent);
        }

        private Guid? AgentGuid =>
            Guid.TryParse(Context.GetHttpContext()?.Request.Query["agentGuid"].ToString(), out var agentGuid) ? agentGuid : null;
    }
}
