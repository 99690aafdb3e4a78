/*
 * Agent lookups by id, plus setting an agent's backup client Xsp account string.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Repository
{
    public interface IAgentRepository
    {
        // Methods
        bool AgentExists(long agentId);

        Agent GetAgentById(long agentId);

        void UpdateBackupClientXspAccount(long agentId, string backupClientXspAccount);
    }
}
