/*
 * Reads backup policy rows from three repositories: those linked to one agent, those linked to one
 * group, and all policies. Each row becomes BackupPolicyBasicData through the
 * ConvertToBackupPolicyBasicData overload for its row type. All three methods are lazy iterators,
 * so no query runs until the caller enumerates, and enumerating twice queries twice.
 */
using System.Collections.Generic;
using System.Linq;
using ManagementServer.EFProviders;
using ManagementServer.DataEntities;
using ManagementServer.BLL;
using AutoMapper;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Contains basic information for a backup policy: policy id, name, etc.
    /// </summary>
    public partial class BackupPolicyBasicData
    {
        public static IEnumerable<BackupPolicyBasicData> GetAgentPolicies(long agentId)
        {
            
            BaseRepository<agent_policies> agentPolicyRepository = new BaseRepository<agent_policies>();

            // Only link rows whose AgentId equals the argument are kept; an id with no links
            // yields an empty sequence rather than null.
            var tblAgentPolicies = agentPolicyRepository.FullTable.Where(ap => ap.AgentId == agentId);

            foreach (agent_policies tblAgentPolicy in tblAgentPolicies)
            {
                yield return ConvertToBackupPolicyBasicData(tblAgentPolicy);
            }
        }

        public static IEnumerable<BackupPolicyBasicData> GetGroupPolicies(long groupId)
        {
            
            BaseRepository<group_policies> groupPolicyRepository = new BaseRepository<group_policies>();

            // Same filtering as the agent case, matched on GroupId instead.
            var tblGroupPolicies = groupPolicyRepository.FullTable.Where(gp => gp.GroupId == groupId);
            
            foreach (group_policies tblGroupPolicy in tblGroupPolicies)
            {
                yield return ConvertToBackupPolicyBasicData(tblGroupPolicy);
            }
        }

        /// <summary>
        /// Retrieves all the list of backup policies, for both agents and agent groups
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<BackupPolicyBasicData> GetAvailableBackupPolicies()
        {
            BaseRepository<policy> policyRepository = new BaseRepository<policy>();

            var tblPolicies = policyRepository.GetAll();

            foreach (policy tblBackupPolicy in tblPolicies)
            {
                yield return ConvertToBackupPolicyBasicData(tblBackupPolicy);
            }
        }
        
    }
}
