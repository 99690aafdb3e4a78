/*
 * Builds BackupPolicySelection objects from three selection tables: selections of one policy,
 * selections stored for one group, and selections stored for one agent. Each method filters its
 * table by the given id and copies PolicyId, SelectionType and Path from every matching row into a
 * new object, yielded lazily as the caller enumerates. The group and agent variants also copy the
 * owning GroupId or AgentId, so a caller can tell which table a selection came from by which of
 * those was set.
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
    /// Represents the files and directories that should be backup up
    /// for a given agent
    /// </summary>
    public partial class BackupPolicySelection : BasePolicySelection
    {
        /// <summary>
        /// Retrieves the selections of a backup policy
        /// </summary>
        /// <param name="policyId"></param>
        /// <returns></returns>
        public static IEnumerable<BackupPolicySelection> GetPolicySelections(long policyId)
        {
            BaseRepository<policy_selections> policySelectionRepository = new BaseRepository<policy_selections>();

            // Rows are matched on PolicyId only; GroupId and AgentId are left unassigned here, so
            // results from this method carry no owner id.
            var tblPolicySelections = policySelectionRepository.FullTable.Where(psel => psel.PolicyId == policyId);

            foreach (var tblPolicySelection in tblPolicySelections)
            {
                // A new object is made for each row, so callers can keep or change one yielded
                // selection without affecting the others.
                BackupPolicySelection backupPolicySelection = new BackupPolicySelection();
                backupPolicySelection.PolicyId = tblPolicySelection.PolicyId;
                backupPolicySelection.SelectionType = tblPolicySelection.SelectionType;
                backupPolicySelection.Path = tblPolicySelection.Path;

                yield return backupPolicySelection;
            }
        }

        /// <summary>
        /// Retrieves the policy selections for an agent group
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public static IEnumerable<BackupPolicySelection> GetGroupPolicySelections(long groupId)
        {
            BaseRepository<group_policy_selections> groupPolicySelectionRepository = new BaseRepository<group_policy_selections>();

            // Matches on GroupId; a group with no stored selections gives an empty sequence.
            var tblGroupPolicySelections = groupPolicySelectionRepository.FullTable.Where(gpsel => gpsel.GroupId == groupId);

            foreach (var tblGroupPolicySelection in tblGroupPolicySelections)
            {
                BackupPolicySelection backupPolicySelection = new BackupPolicySelection();
                backupPolicySelection.PolicyId = tblGroupPolicySelection.PolicyId;                
                backupPolicySelection.SelectionType = tblGroupPolicySelection.SelectionType;    
                backupPolicySelection.Path = tblGroupPolicySelection.Path;
                // Only the group variant sets GroupId, marking the selection as coming from
                // group_policy_selections.
                backupPolicySelection.GroupId = tblGroupPolicySelection.GroupId;

                yield return backupPolicySelection;
            }
        }

        /// <summary>
        /// Retrieves the policy selections for a particular agent
        /// </summary>
        /// <param name="agentId"></param>
        /// <returns></returns>
        public static IEnumerable<BackupPolicySelection> GetAgentPolicySelections(long agentId)
        {
            BaseRepository<agent_policy_selections> agentPolicySelectionRepository = new BaseRepository<agent_policy_selections>();

            // Matches on AgentId; as in the group case, no matching rows gives an empty sequence.
            var tblAgentPolicySelections = agentPolicySelectionRepository.FullTable.Where(apsel => apsel.AgentId == agentId);

            foreach (var tblAgentPolicySelection in tblAgentPolicySelections)
            {
                BackupPolicySelection backupPolicySelection = new BackupPolicySelection();
                backupPolicySelection.PolicyId = tblAgentPolicySelection.PolicyId;                
                backupPolicySelection.SelectionType = tblAgentPolicySelection.SelectionType;    
                backupPolicySelection.Path = tblAgentPolicySelection.Path;
                // AgentId is set here and GroupId is left unassigned, the mirror of the group
                // variant.
                backupPolicySelection.AgentId = tblAgentPolicySelection.AgentId;

                yield return backupPolicySelection;
            }
        }          
    }
}
