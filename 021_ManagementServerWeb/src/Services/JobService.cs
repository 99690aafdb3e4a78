/*
 * Finds one job history row along with its agent and the agent's group, and checks through
 * UserService that the signed-in user may reach that agent. It then either maps the row to the web
 * model or deletes it. Both public methods use the same lookup, so a missing job or an unreachable
 * agent throws before any mapping or deletion. Deleting goes through JobHistoryRepository and then
 * tells ManagementBroadcaster which agent lost which job.
 */
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Exceptions;
using ManagementServer.Web.Hubs;
using JobHistory = ManagementServer.Web.Common.Models.Jobs.JobHistory;

namespace ManagementServer.Web.Services
{
    /// <summary>
    /// One job history entry of an agent the signed-in user may reach, and deleting it.
    /// </summary>
    public class JobService
    {
        private readonly ManagementServerDatabase context;
        private readonly JobHistoryRepository jobHistoryRepository;
        private readonly UserService userService;
        private readonly IMapper mapper;
        private readonly ManagementBroadcaster broadcaster;

        public JobService(ManagementServerDatabase context, JobHistoryRepository jobHistoryRepository, UserService userService, IMapper mapper, ManagementBroadcaster broadcaster)
        {
            this.context = context;
            this.jobHistoryRepository = jobHistoryRepository;
            this.userService = userService;
            this.mapper = mapper;
            this.broadcaster = broadcaster;
        }

        /// <summary>
        /// Throws JobIdNotFoundException when the job does not exist and UnauthorizedGroupAccessException when
        /// the user may not reach its agent.
        /// </summary>
        public JobHistory GetAccessible(long jobId)
        {
            var jobHistory = GetAccessibleEntity(jobId);
            return mapper.Map<job_history, JobHistory>(jobHistory);
        }

        public void Delete(long jobId)
        {
            var jobHistory = GetAccessibleEntity(jobId);
            jobHistoryRepository.DeleteJobHistory(jobHistory.AgentId, jobId);
            // The broadcast uses the agent loaded by the lookup and goes out only after the
            // repository delete returns; if the delete throws, no notice is sent.
            broadcaster.OnJobDeleted(jobHistory.agent, jobId);
        }

        private job_history GetAccessibleEntity(long jobId)
        {
            // The agent and its group are included in the same query, and Delete passes the loaded
            // agent to the broadcaster. SingleOrDefault gives null for an unknown id, which
            // becomes JobIdNotFoundException.
            var jobHistory = context.job_history.Include(x => x.agent).Include(x => x.agent.group).SingleOrDefault(x => x.JobId == jobId);
            if (jobHistory == null)
            {
                throw new JobIdNotFoundException(jobId);
            }

            // Existence is checked before access, so an unknown id gives the not-found error
            // whatever the user's access.
            if (!userService.IsAgentAccessible(jobHistory.AgentId))
            {
                throw new UnauthorizedGroupAccessException();
            }

            return jobHistory;
        }
    }
}
