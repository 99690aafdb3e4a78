using System.Data.Entity.Infrastructure;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Exceptions;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Hubs;
using Agent = ManagementServer.Web.Common.Models.Agent;

namespace ManagementServer.Web.Services
{
    /// <summary>
    /// The agents the signed-in user may reach, and changing or deleting one of them.
    /// </summary>
    public class AgentService
    {
        private readonly ManagementServerDatabase context;
        private readonly UserRepository userRepository;
        private readonly AgentRepository agentRepository;
        private readonly UserService userService;
        private readonly IUserProvider userProvider;
        private readonly ManagementBroadcaster broadcaster;

        public AgentService(ManagementServerDatabase context, UserRepository userRepository, AgentRepository agentRepository, UserService userService, IUserProvider userProvider, ManagementBroadcaster broadcaster)
        {
            this.context = context;
            this.userRepository = userRepository;
            this.agentRepository = agentRepository;
            this.userService = userService;
            this.userProvider = userProvider;
            this.broadcaster = broadcaster;
        }

        public IQueryable<agent> GetAccessible()
        {
            return GetAccessible(userProvider.GetName());
        }

        public IQueryable<agent> GetAccessible(string userName)
        {
            return userRepository.AccessibleAgents(userName);
        }

        /// <summary>
        /// Saves the agent's friendly name and group. Throws DbUpdateConcurrencyException when the agent no
        /// longer exists and UnauthorizedGroupAccessException when the user may not reach it or the new group.
        /// </summary>
        public void Update(Agent agent)
        {
            var entity = context.agents.SingleOrDefault(x => x.AgentId == agent.AgentId);
            if (entity == null)
            {
                throw new DbUpdateConcurrencyException($"The agent with id '{agent.AgentId}' no longer exists.");
            }

            if (!userService.IsAgentAccessible(agent.AgentId) || !userService.IsGroupAccessible(agent.GroupId))
            {
                throw new UnauthorizedGroupAccessException();
            }

            entity.FriendlyName = agent.FriendlyName;
            entity.GroupId = agent.GroupId;
            context.SaveChanges();
        }

        /// <summary>
        /// Throws AgentIdNotFoundException when the agent does not exist and UnauthorizedGroupAccessException
        /// when the user may not reach it.
        /// </summary>
        public void Delete(long agentId)
        {
            if (!userService.IsAgentAccessible(agentId))
            {
                throw new UnauthorizedGroupAccessException();
            }

            var agent = context.agents.SingleOrDefault(x => x.AgentId == agentId);
            if (!agentRepository.DeleteById(agentId))
            {
                throw new AgentIdNotFoundException(agentId);
            }

            broadcaster.OnAgentDeleted(agent);
        }
    }
}
