/*
 * AutoMapper after-map step for mapping Action to the database action entity. It replaces the job
 * status, group and agent collections with rows loaded from the database context by ID.
 */
namespace ManagementServer.Service.BLL.Mapping.Actions
{
    using System.Linq;
    using AutoMapper;
    using ManagementServer.Database.Model;

    public class AfterMapActionAction : IMappingAction<Action, action>
    {
        private readonly ManagementServerDatabase databaseContext;

        public AfterMapActionAction(
            ManagementServerDatabase databaseContext)
        {
            this.databaseContext = databaseContext;
        }

        public void Process(Action source, action destination, ResolutionContext context)
        {
            // Rows are looked up by ID instead of mapping the source items, so the destination
            // holds entities loaded from the context. IDs with no matching row are left out
            // without error.
            long[] jobStatusIds = source.JobStatuses.Select(y => y.JobStatusId).ToArray();
            destination.jobStatuses = this.databaseContext.job_status.Where(x => jobStatusIds.Contains(x.JobStatusId)).ToArray();

            long[] groupIds = source.Groups.Select(x => x.GroupId).ToArray();
            destination.groups = this.databaseContext.groups.Where(x => groupIds.Contains(x.GroupId)).ToArray();

            long[] agentIds = source.Agents.Select(x => x.AgentId).ToArray();
            destination.agents = this.databaseContext.agents.Where(x => agentIds.Contains(x.AgentId)).ToArray();
        }
    }
}
