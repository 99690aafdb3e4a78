/*
 * Reads backup policy selections from the database and turns each row into a
 * BackupPolicySelection. They can be read by agent, by group, as the whole policy_selections
 * table, or by policy id. Three private ConvertToBackupPolicySelection overloads, picked at
 * compile time by the entity type, copy PolicyId, SelectionType and Path. The agent and group
 * overloads also record the owning agent or group id. The agent and group readers are lazy
 * iterators over the caller's context, while the other two readers build a full list first.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using ManagementServer.DataEntities;
using ManagementServer.Common.Events;
using System.ServiceModel;
using System.Xml.Serialization;
using FileSystemHelper;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Common.SystemOptionsConfig;
using ManagementServer.SystemProvider;

namespace ManagementServer.Service.BLL
{
    public partial class BackupPolicySelection : BasePolicySelection
    {
        /// <summary>
        /// Iterator method: the query does not run until the caller enumerates the result, so the
        /// passed context must stay open until enumeration ends.
        /// </summary>
        public static IEnumerable<BackupPolicySelection> GetAgentPolciySelections(string operatorName, string secretKey, ManagementDBEntities db, long agentId)
        {
            var agentPolicySelections=from p in db.agent_policy_selections
                                      where p.AgentId==agentId
                                      select p;
            foreach(var agentPolicySelection in agentPolicySelections)
            {
               // Each row gets its AgentId copied through SetAgentId, so the result remembers
               // which agent it came from.
               yield return ConvertToBackupPolicySelection(operatorName, secretKey, agentPolicySelection);
            }
        }

        /// <summary>
        /// Lazy in the same way as the agent reader: the caller's context must outlive the
        /// enumeration.
        /// </summary>
        public static IEnumerable<BackupPolicySelection> GetGroupPolicySelections(string operatorName, string secretKey, ManagementDBEntities db, long groupId)
        {
            var groupPolicySelections =from p in db.group_policy_selections
                                       where p.GroupId==groupId
                                       select p;
            foreach(var groupPolicySelection in groupPolicySelections)
            {
                yield return ConvertToBackupPolicySelection(operatorName, secretKey, groupPolicySelection);
            }
        }

        /// <summary>
        /// Unlike the readers above, this one creates its own context and reads every row of
        /// policy_selections with no filter.
        /// </summary>
        public static IEnumerable<BackupPolicySelection> GetPolicySelections(string operatorName, string secretKey)
        {
            ManagementDBEntities db = new ManagementDBEntities();
            {
                // Makes null comparisons in LINQ to Entities behave as they do in C#.
                db.ContextOptions.UseCSharpNullComparisonBehavior = true;
                var policies = db.policy_selections;
                List<BackupPolicySelection> r = new List<BackupPolicySelection>();
                // Enumerating the table runs the query, and the list is complete before it is
                // returned.
                foreach (var policy in policies)
                {
                    r.Add(ConvertToBackupPolicySelection(operatorName, secretKey, policy));
                }
                return r;
            }
        }
        /// <summary>
        /// Filters policy_selections by PolicyId on the caller's context and builds the list right
        /// away, so the context may be closed once this returns.
        /// </summary>
        public static IEnumerable<BackupPolicySelection> GetPolicyAgentsOrGroups(string operatorName, string secretKey, ManagementDBEntities db, long policyid)
        {
            var policies = from p in db.policy_selections where p.PolicyId == policyid select p;
            List<BackupPolicySelection> r = new List<BackupPolicySelection>();
            foreach (var policy in policies)
            {
                r.Add(ConvertToBackupPolicySelection(operatorName, secretKey, policy));
            }
            return r;
        }
        private static BackupPolicySelection ConvertToBackupPolicySelection(string operatorName, string secretKey, agent_policy_selections selection)
        {
            var data = new BackupPolicySelection
            {
                PolicyId = selection.PolicyId,
                SelectionType = selection.SelectionType,
                Path = selection.Path
            };
            data.SetAgentId(selection.AgentId);
            return data;
        }

        private static BackupPolicySelection ConvertToBackupPolicySelection(string operatorName, string secretKey, group_policy_selections selection)
        {
            var data = new BackupPolicySelection
            {
                PolicyId = selection.PolicyId,
                SelectionType = selection.SelectionType,
                Path = selection.Path
            };
            data.SetGroupId(selection.GroupId);
            return data;
        }

        /// <summary>
        /// This overload sets neither an agent id nor a group id, so only PolicyId, SelectionType
        /// and Path carry over.
        /// </summary>
        private static BackupPolicySelection ConvertToBackupPolicySelection(string operatorName, string secretKey, policy_selections selection)
        {
            var data = new BackupPolicySelection
            {
                PolicyId = selection.PolicyId,
                SelectionType = selection.SelectionType,
                Path = selection.Path
            };
            return data;
        }
    }
}
