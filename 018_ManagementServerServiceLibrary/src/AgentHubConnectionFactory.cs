/*
 * Creates a new, unstarted agent hub connection for each requested URL.
 */
namespace ManagementServer.Service.Library
{
    public class AgentHubConnectionFactory : IAgentHubConnectionFactory
    {
        public IAgentHubConnection Create(string url)
        {
            return new AgentHubConnection(url);
        }
    }
}
