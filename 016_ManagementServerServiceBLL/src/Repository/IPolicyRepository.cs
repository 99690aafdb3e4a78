/*
 * Reads a backup policy limited to the requested categories, and finds the agent behind a job.
 */
namespace ManagementServer.Service.BLL.Repository
{
    public interface IPolicyRepository
    {
        BackupPolicy2 GetBackupPolicy(long policyId, long? groupId, long? agentId, BackupPolicyType type, BackupPolicyCategory categoriesToGet);

        long GetAgentIdForJobId(long jobId);
    }
}
