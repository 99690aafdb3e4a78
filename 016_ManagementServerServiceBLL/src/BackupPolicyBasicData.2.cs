/*
 * Reads policy ids and names into BackupPolicyBasicData objects, for one agent, for one group, or
 * for every policy. The agent and group readers use a ManagementDBEntities supplied by the caller
 * and are iterators, so that context must stay open until enumeration ends. GetPolicies opens its
 * own context inside an ActionTypeValueManager.Actions call for GET_POLICIES. One
 * ConvertToBackupPolicyBasicData overload exists for each of the policy, agent_policies and
 * group_policies entities.
 */
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Linq;
using System.Web;
using ManagementServer.DataEntities;
using ManagementServer.Common.Events;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System.ServiceModel;
using System.Xml.Serialization;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Common.SystemOptionsConfig;

namespace ManagementServer.Service.BLL
{
    public partial class BackupPolicyBasicData
    {
        /// <summary>
        /// The query runs on the first MoveNext. Rows are converted as they stream, and each
        /// conversion reads the row's policy navigation.
        /// </summary>
        public static IEnumerable<BackupPolicyBasicData> GetAgentPolicies(string operatorName, string secretKey, ManagementDBEntities db, long agentId)
        {
            // Excludes only the policies whose IsDeleted is true.
            var agentPolicies = from p in db.agent_policies
                                where p.AgentId == agentId
                                where p.policy.IsDeleted != true
                                select p;
            foreach (var agentPolicy in agentPolicies)
            {
                yield return ConvertToBackupPolicyBasicData(agentPolicy);
            }
        }

        /// <summary>
        /// Works like GetAgentPolicies, but keyed on groupId against AgentGroupPolicies.
        /// </summary>
        public static IEnumerable<BackupPolicyBasicData> GetGroupPolicies(string operatorName, string secretKey, ManagementDBEntities db, long groupId)
        {
            var groupPolicies = from p in db.AgentGroupPolicies
                              where p.GroupId == groupId
                              where p.policy.IsDeleted != true
                              select p;
            foreach (var groupPolicy in groupPolicies)
            {
                yield return ConvertToBackupPolicyBasicData(groupPolicy);
            }
        }


        /// <summary>
        /// Gives the same result as GetGroupPolicies. The difference is that ToArray reads the
        /// whole row set when enumeration starts, so no conversion happens while the query is still
        /// being read.
        /// </summary>
        public static IEnumerable<BackupPolicyBasicData> GetGroupPoliciesPlainArray(string operatorName, string secretKey, ManagementDBEntities db, long groupId)
        {
            var groupPolicies = (from p in db.AgentGroupPolicies
                                 where p.GroupId == groupId
                                 where p.policy.IsDeleted != true
                                 select p).ToArray();
            foreach (var groupPolicy in groupPolicies)
            {
                yield return ConvertToBackupPolicyBasicData(groupPolicy);
            }
        }

        /// <summary>
        /// Unlike the agent and group readers, this applies no IsDeleted filter, so deleted
        /// policies are included. The list is filled completely inside the delegate before it is
        /// returned.
        /// </summary>
        public static IEnumerable<BackupPolicyBasicData> GetPolicies(string operatorName, string secretKey)
        {
            return ActionTypeValueManager.Actions<Security, IEnumerable<BackupPolicyBasicData>>(operatorName, secretKey, Security.GET_POLICIES, null, ()=>{
            ManagementDBEntities db = new ManagementDBEntities();
            {
                db.ContextOptions.UseCSharpNullComparisonBehavior = true;
                var policies = db.policy;
                List<BackupPolicyBasicData> r = new List<BackupPolicyBasicData>();
                foreach (var policy in policies)
                {
                    r.Add(ConvertToBackupPolicyBasicData(policy));
                }
                return r;
            }
			});
        }

        /// <summary>
        /// Maps null to null, and the other two overloads follow the same rule.
        /// </summary>
        private static BackupPolicyBasicData ConvertToBackupPolicyBasicData(policy policyEntity)
        {
            if (policyEntity != null)
            {
                var data = new BackupPolicyBasicData
                {
                    PolicyId = policyEntity.PolicyId,
                    Name = policyEntity.Name
                };

                return data;
            }
            else { return null; }
        }

        /// <summary>
        /// Takes the id and name from the linked policy, not from the link row, so the policy
        /// navigation must be loadable when this runs.
        /// </summary>
        private static BackupPolicyBasicData ConvertToBackupPolicyBasicData(agent_policies policyEntity)
        {
            if (policyEntity != null)
            {
                var data = new BackupPolicyBasicData
                {
                    PolicyId = policyEntity.policy.PolicyId,
                    Name = policyEntity.policy.Name
                };

                return data;
            }
            else { return null; }
        }

        private static BackupPolicyBasicData ConvertToBackupPolicyBasicData(group_policies policyEntity)
        {
            if (policyEntity != null)
            {
                var data = new BackupPolicyBasicData
                {
                    PolicyId = policyEntity.policy.PolicyId,
                    Name = policyEntity.policy.Name
                };

                return data;
            }
            else { return null; }
        }
    }
}
