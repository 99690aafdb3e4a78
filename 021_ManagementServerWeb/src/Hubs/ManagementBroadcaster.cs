/*
 * Pushes agent and job changes over SignalR to connected management clients, but only to clients
 * whose user may see the affected agent. A static registry maps connection ids to client records,
 * each holding the user and the grid requests that client last stored, and AddClient and
 * RemoveClient keep it in step with connections. On an agent or job change, the On* methods find
 * the permitted clients and run the changed item through each client's stored request. The result
 * decides whether the client gets an update or a delete, and the relevant totals are then resent.
 * The totals methods also answer direct calls, taking the current user from the user provider.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using KendoNET.DynamicLinq;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using HubClients = System.Collections.Concurrent.ConcurrentDictionary<string, ManagementServer.Web.Hubs.ManagementHubClient>;

namespace ManagementServer.Web.Hubs
{
    public sealed class ManagementBroadcaster
    {
        /// <summary>
        /// Addresses single connections by id, which lets each client receive results shaped by its
        /// own stored requests.
        /// </summary>
        private readonly IHubContext<ManagementHub, IManagementHubClient> managementHubContext;
        private readonly ILogger<ManagementBroadcaster> logger;
        private readonly AccessibilityService accessibilityService;
        private readonly IUserProvider userProvider;
        private readonly UserRepository userRepository;
        private readonly IMapper mapper;

        public ManagementBroadcaster(
            IHubContext<ManagementHub, IManagementHubClient> managementHubContext,
            ILogger<ManagementBroadcaster> logger,
            AccessibilityService accessibilityService,
            IUserProvider userProvider,
            UserRepository userRepository,
            IMapper mapper)
        {
            this.managementHubContext = managementHubContext;
            this.logger = logger;
            this.accessibilityService = accessibilityService;
            this.userProvider = userProvider;
            this.userRepository = userRepository;
            this.mapper = mapper;
        }

        /// <summary>
        /// Static, so every broadcaster instance shares one registry keyed by connection id; the
        /// concurrent dictionary allows adds, removes and enumeration without outside locking.
        /// </summary>
        static public readonly HubClients HubClients = new HubClients();

        public void AddClient(string connectionId, IPrincipal user)
        {
            var client = new ManagementHubClient(connectionId, user);
            // TryAdd keeps the existing entry if the connection id is already registered, so a
            // duplicate add leaves the first client record in place.
            HubClients.TryAdd(client.ConnectionId, client);
        }

        public void RemoveClient(string connectionId)
        {
            // Removing an id that is not registered does nothing.
            HubClients.TryRemove(connectionId, out ManagementHubClient _);
        }

        public void OnAgentUpdated(Agent agent)
        {
            var updatedAgents = new List<Agent> { agent };
            // The list snapshot lets the count log and the loop see the same clients instead of
            // re-filtering the live registry.
            var accessibleHubClients = GetAgentAccessibleClients(agent.AgentId).ToList();

            logger.LogDebug($"Number of agent accessible clients: {accessibleHubClients.Count()}");
            foreach (var client in accessibleHubClients)
            {
                var hubClient = managementHubContext.Clients.Client(client.ConnectionId);

                // A null request means this client has no agent grid, so it gets only the totals
                // below.
                DataSourceRequest dataSourceRequest = client.AgentsDataSourceRequest;
                if (dataSourceRequest != null)
                {
                    // Runs the single changed agent through the client's filter and sort; if it
                    // still matches, Total is 1 and it is sent as an update. If it no longer
                    // matches, it is sent as deleted so it drops from that grid; for example, a
                    // grid filtered to connected agents loses an agent that has just disconnected.
                    var dataSourceResult = updatedAgents.AsQueryable().ToDataSourceResult(dataSourceRequest);

                    if (dataSourceResult.Total > 0)
                    {
                        logger.LogDebug($"Calling AgentUpdated on hub client with connection id '{client.ConnectionId}'...");
                        hubClient.AgentUpdated(dataSourceResult);
                    }
                    else
                    {
                        logger.LogDebug($"Calling AgentDeleted on hub client with connection id '{client.ConnectionId}...");
                        hubClient.AgentDeleted(new DataSourceResult { Data = new Agent[] { agent } });
                    }
                }

                // Totals are recomputed for each client's own user name, because the set of
                // accessible agents differs per user.
                var agentTotalsByConnectedStatus = GetAgentTotalsByConnectedStatus(client.User.Identity.Name);
                logger.LogDebug($"Calling AgentTotalsByConnectedStatusUpdated on hub client with connection id '{client.ConnectionId}...");
                hubClient.AgentTotalsByConnectedStatusUpdated(agentTotalsByConnectedStatus);
            }
        }

        /// <summary>
        /// Sends the delete to every permitted client without checking any stored request, and only
        /// AgentId is set on the payload. Agent totals are not resent here.
        /// </summary>
        public void OnAgentDeleted(agent agent)
        {
            var accessibleHubClients = GetAgentAccessibleClients(agent);
            foreach (var client in accessibleHubClients)
            {
                var hubClient = managementHubContext.Clients.Client(client.ConnectionId);
                hubClient.AgentDeleted(new DataSourceResult { Data = new Agent[] { new Agent { AgentId = agent.AgentId } } });
            }
        }

        public void OnJobUpdated(JobHistory job)
        {
            var updatedJobs = new List<JobHistory> { job };
            // Clients are chosen by the job's agent, so a job is seen by whoever may see its
            // agent.
            var accessibleHubClients = GetAgentAccessibleClients(job.AgentId);

            foreach (var client in accessibleHubClients)
            {
                var hubClient = managementHubContext.Clients.Client(client.ConnectionId);

                DataSourceRequest dataSourceRequest = client.JobsDataSourceRequest;
                if (dataSourceRequest != null)
                {
                    // Same match test as for agents: a job that still fits the client's job grid
                    // request is sent as updated, otherwise as deleted.
                    var dataSourceResult = updatedJobs.AsQueryable().ToDataSourceResult(dataSourceRequest);
                    if (dataSourceResult.Total > 0)
                    {
                        hubClient.JobUpdated(dataSourceResult);
                    }
                    else
                    {
                        hubClient.JobDeleted(new DataSourceResult { Data = new[] { job } });
                    }
                }

                NotifyJobTotalsUpdated(client, hubClient);
            }
        }

        public void OnJobDeleted(agent agent, long jobId)
        {
            var accessibleHubClients = GetAgentAccessibleClients(agent);
            foreach (var client in accessibleHubClients)
            {
                var hubClient = managementHubContext.Clients.Client(client.ConnectionId);
                // The delete payload carries only the job id.
                hubClient.JobDeleted(new DataSourceResult { Data = new[] { new JobHistory { JobId = jobId } } });

                NotifyJobTotalsUpdated(client, hubClient);
            }
        }

        /// <summary>
        /// Overload for the calling user, whose name comes from the user provider.
        /// </summary>
        public IEnumerable<ConnectedAgentViewModel> GetAgentTotalsByConnectedStatus() {
            string userName = userProvider.GetName();
            return GetAgentTotalsByConnectedStatus(userName);
        }

        /// <summary>
        /// Always returns both status rows plus a trailing Total row. For example, 3 connected and
        /// 0 disconnected agents group to one row, and the method adds Disconnected 0 and Total 3.
        /// When both groups exist, their order follows the grouping query.
        /// </summary>
        public IEnumerable<ConnectedAgentViewModel> GetAgentTotalsByConnectedStatus(string userName)
        {
            var agentsByConnectedStatus = userRepository.AccessibleAgents(userName)
                .GroupBy(x => x.IsConnected)
                .Select(x => new ConnectedAgentViewModel
                {
                    Connected = x.Key,
                    Status = x.Key ? "Connected" : "Disconnected",
                    Total = x.Count()
                })
                .ToList();

            var isConnected = agentsByConnectedStatus.Any(x => x.Connected);
            var isDisconnected = agentsByConnectedStatus.Any(x => !x.Connected);

            if (!isConnected)
            {
                var connectedAgent = new ConnectedAgentViewModel
                {
                    Connected = true,
                    Status = "Connected",
                    Total = 0
                };

                // Inserting at index 0 puts a missing Connected row before any existing
                // Disconnected row.
                agentsByConnectedStatus.Insert(0, connectedAgent);
            }

            if (!isDisconnected)
            {
                var disconnectedAgent = new ConnectedAgentViewModel
                {
                    Connected = false,
                    Status = "Disconnected",
                    Total = 0
                };

                agentsByConnectedStatus.Add(disconnectedAgent);
            }

            // The sum runs before this row is added, so it counts only the status rows; Connected
            // keeps its default false here.
            agentsByConnectedStatus.Add(new ConnectedAgentViewModel
            {
                Status = "Total",
                Total = agentsByConnectedStatus.Sum(x => x.Total)
            });

            return agentsByConnectedStatus;
        }

        internal ManagementHubClient Client(String connectionId)
        {
            // The indexer throws KeyNotFoundException for an id that is not registered.
            return HubClients[connectionId];
        }

        internal DataSourceResult GetJobTotalsByType(DataSourceRequest request)
        {
            string username = userProvider.GetName();
            return GetJobTotalsByType(username, request);
        }

        internal DataSourceResult GetJobTotalsByType(string userName, DataSourceRequest request)
        {
            var grouping = accessibilityService.GetAccessibleJobs(userName)
                .Include(x => x.agent)
                .Include(x => x.agent.group)
                .ProjectTo<JobHistory>(mapper.ConfigurationProvider);

            // Without a client sort, jobs are ordered newest first, so paging starts with the
            // latest jobs.
            if (request.Sort == null || !request.Sort.Any())
            {
                grouping = grouping.OrderByDescending(x => x.StartDateTime);
            }

            // Kendo applies the request's filter, sort and paging; response.Total counts the
            // filtered jobs before paging.
            var response = grouping.AsQueryable().ToDataSourceResult(request);
            var data = response.Data as IEnumerable<JobHistory>;

            // If Data is not a JobHistory sequence, the Kendo response is returned unchanged.
            if (data == null)
            {
                return response;
            }

            var list = data.ToList();
            if (list.Count == 0)
            {
                // With no jobs on the page, the raw response is returned and no Total row is
                // added.
                return response;
            }

            // The counts cover only the jobs on the returned page, while Total below keeps the
            // filtered count. With page size 10 and 25 matching jobs, the rows sum to 10 and Total
            // is 25.
            var groupList = list
                .GroupBy(x => x.JobType)
                .ToList()
                .Select(x => new JobTypesViewModel()
                {
                    SortOrder = x.Key,
                    JobTypeText = JobTypeHelper.GetJobHistoryJobTypeText(x.Key),
                    Total = x.Count(),
                })
                .ToList();

            groupList.Add(new JobTypesViewModel
            {
                SortOrder = groupList.Max(x => x.SortOrder) + 1,
                JobTypeText = "Total",
                Total = groupList.Sum(x => x.Total),
            });

            // Returns the per-type rows ordered by key, and passes the request's aggregate and
            // group descriptors back as given.
            return new DataSourceResult
            {
                Data = groupList.OrderBy(x => x.SortOrder),
                Total = response.Total,
                Aggregates = request.Aggregate,
                Groups = request.Group
            };
        }

        internal DataSourceResult GetJobTotalsByStatus(DataSourceRequest request)
        {
            string username = userProvider.GetName();
            return GetJobTotalsByStatus(username, request);
        }

        /// <summary>
        /// Same steps as GetJobTotalsByType, but groups by Status and labels rows through
        /// JobStatusHelper.
        /// </summary>
        internal DataSourceResult GetJobTotalsByStatus(string userName, DataSourceRequest request)
        {
            var grouping = accessibilityService.GetAccessibleJobs(userName)
                .Include(x => x.agent)
                .Include(x => x.agent.group)
                .ProjectTo<JobHistory>(mapper.ConfigurationProvider);

            if (request.Sort == null || !request.Sort.Any())
            {
                grouping = grouping.OrderByDescending(x => x.StartDateTime);
            }

            var response = grouping.AsQueryable().ToDataSourceResult(request);
            var data = response.Data as IEnumerable<JobHistory>;

            if (data == null)
            {
                return response;
            }

            var list = data.ToList();
            if (list.Count == 0)
            {
                return response;
            }

            var groupList = list
                .GroupBy(x => x.Status)
                .ToList()
                .Select(x => new JobStatusViewModel
                {
                    SortOrder = x.Key,
                    JobStatusText = JobStatusHelper.GetJobStatusText(x.Key),
                    Total = x.Count(),
                })
                .ToList();

            groupList.Add(new JobStatusViewModel
            {
                SortOrder = groupList.Max(x => x.SortOrder) + 1,
                JobStatusText = "Total",
                Total = groupList.Sum(x => x.Total),
            });

            return new DataSourceResult
            {
                Data = groupList.OrderBy(x => x.SortOrder),
                Total = response.Total,
                Aggregates = request.Aggregate,
                Groups = request.Group
            };
        }

        /// <summary>
        /// Each totals view is recomputed only if the client has stored a request for it, using
        /// that client's user name and stored request.
        /// </summary>
        private void NotifyJobTotalsUpdated(ManagementHubClient client, IManagementHubClient hubClient)
        {
            var totalsByTypeRequest = client.JobTotalsByTypeDataSourceRequest;
            if (totalsByTypeRequest != null)
            {
                var dataSourceResult = GetJobTotalsByType(client.User.Identity.Name, totalsByTypeRequest);
                hubClient.JobTotalsByTypeUpdated(dataSourceResult);
            }

            var totalsByStatusRequest = client.JobTotalsByStatusDataSourceRequest;
            if (totalsByStatusRequest != null)
            {
                var dataSourceResult = GetJobTotalsByStatus(client.User.Identity.Name, totalsByStatusRequest);
                hubClient.JobTotalsByStatusUpdated(dataSourceResult);
            }
        }

        /// <summary>
        /// Gathers the user names of all registered connections and asks the accessibility service
        /// which may see this agent. Registered connections whose user is in that set are returned.
        /// The Where is lazy, so each enumeration reads the registry as it is then.
        /// </summary>
        private IEnumerable<ManagementHubClient> GetAgentAccessibleClients(agent agent)
        {
            var usernames = HubClients.Values.Select(x => x.User.Identity.Name);
            var agentAccessibleUsernames = accessibilityService.GetAccessibleUsers(agent, usernames);
            return HubClients.Values.Where(x => agentAccessibleUsernames.Contains(x.User.Identity.Name));
        }


        /// <summary>
        /// Same selection as the overload above, with the agent identified by its id.
        /// </summary>
        private IEnumerable<ManagementHubClient> GetAgentAccessibleClients(long agentId)
        {
            var usernames = HubClients.Values.Select(x => x.User.Identity.Name);
            var agentAccessibleUsernames = accessibilityService.GetAccessibleUsers(agentId, usernames);
            return HubClients.Values.Where(x => agentAccessibleUsernames.Contains(x.User.Identity.Name));
        }
    }
}
