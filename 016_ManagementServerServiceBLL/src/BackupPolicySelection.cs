/*
 * Converts backup policy selection rows from three tables (policy, group and agent selections)
 * into one BLL type and back, and decides when selections match. The static
 * ConvertToBackupPolicySelection overloads lift rows up, and the instance Convert methods write a
 * selection back into a chosen row type. AreSelectionsEqual and the Equals overloads compare by
 * policy id, selection type and path only, so group and agent ids never take part in a comparison.
 */
using ManagementServer.Database.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// One path selection of a backup policy; SelectionType and Path come from the base class.
    /// </summary>
    public class BackupPolicySelection : BasePolicySelection
    {
        public Int64 PolicyId { get; set; }
        /// <summary>
        /// Only the group overload of the converter sets GroupId, and only the agent overload sets
        /// AgentId; both stay null for policy-level rows, and neither is read by the comparison or
        /// write-back methods here.
        /// </summary>
        internal Int64? GroupId { get; set; }
        internal Int64? AgentId { get; set; }

        /// <summary>
        /// Lazy: rows are read and objects are built only as the result is enumerated. Each
        /// enumeration therefore creates fresh instances, and a null argument fails on first
        /// enumeration, not at the call.
        /// </summary>
        public static IEnumerable<BackupPolicySelection> ConvertToBackupPolicySelection(IEnumerable<policy_selections> selections)
        {
            foreach (var selection in selections)
            {
                yield return new BackupPolicySelection()
                {
                    PolicyId = selection.PolicyId,
                    SelectionType = selection.SelectionType,
                    Path = selection.Path
                };
            }
        }

        /// <summary>
        /// Same mapping as the policy overload, plus the row's GroupId.
        /// </summary>
        public static IEnumerable<BackupPolicySelection> ConvertToBackupPolicySelection(IEnumerable<group_policy_selections> selections)
        {
            foreach (var selection in selections)
            {
                yield return new BackupPolicySelection()
                {
                    PolicyId = selection.PolicyId,
                    SelectionType = selection.SelectionType,
                    Path = selection.Path,
                    GroupId = selection.GroupId,
                };
            }
        }

        /// <summary>
        /// Same mapping as the policy overload, plus the row's AgentId.
        /// </summary>
        public static IEnumerable<BackupPolicySelection> ConvertToBackupPolicySelection(IEnumerable<agent_policy_selections> selections)
        {
            foreach (var selection in selections)
            {
                yield return new BackupPolicySelection()
                {
                    PolicyId = selection.PolicyId,
                    SelectionType = selection.SelectionType,
                    Path = selection.Path,
                    AgentId = selection.AgentId
                };
            }
        }

        /// <summary>
        /// Null and empty lists count as equal, so (null, empty) and (null, null) both return true.
        /// For two non-null lists, the counts must match, and each item of secondList needs some
        /// item in firstList with the same three values. Matching is by presence, so one item of
        /// firstList may satisfy several items of secondList.
        /// </summary>
        public static bool AreSelectionsEqual(List<BackupPolicySelection> firstList, List<BackupPolicySelection> secondList)
        {
            // first cannot be null and second has values
            if (firstList == null && secondList != null && secondList.Count > 0)
            {
                return false;
            }

            // second cannot be null and first has values
            if (firstList != null && firstList.Count > 0 && secondList == null)
            {
                return false;
            }

            // if both are not null, compare element by element
            if (firstList != null && secondList != null)
            {
                // count should be equal in both
                if (firstList.Count != secondList.Count)
                {
                    return false;
                }

                // for each selection in second list
                foreach (var secSelection in secondList)
                {
                    // if its not found in first list, return false
                    if (!firstList.Any(s => s.PolicyId == secSelection.PolicyId &&
                    s.SelectionType == secSelection.SelectionType &&
                    s.Path == secSelection.Path))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false for null and for any type other than the three row types and this one,
        /// then leaves the decision to the base class. The typed overloads below are chosen instead
        /// when the argument's static type is known.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            if(obj is policy_selections || obj is group_policy_selections || obj is agent_policy_selections || obj is BackupPolicySelection)
            {
                return base.Equals(obj);
            }

            return false;
        }

        /// <summary>
        /// Defers to the base class, as Equals(object) does, so the two stay consistent.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares PolicyId, SelectionType and Path only. The group, agent and
        /// BackupPolicySelection overloads use the same rule.
        /// </summary>
        public bool Equals(policy_selections s)
        {
            if (s == null) { return false; }

            return (this.PolicyId == s.PolicyId &&
                this.SelectionType == s.SelectionType &&
                this.Path == s.Path);
        }

        public bool Equals(group_policy_selections s)
        {
            if (s == null) { return false; }

            return (this.PolicyId == s.PolicyId &&
                this.SelectionType == s.SelectionType &&
                this.Path == s.Path);
        }

        public bool Equals(agent_policy_selections s)
        {
            if (s == null) { return false; }

            return (this.PolicyId == s.PolicyId &&
                this.SelectionType == s.SelectionType &&
                this.Path == s.Path);
        }

        public bool Equals(BackupPolicySelection s)
        {
            if (s == null) { return false; }

            return (this.PolicyId == s.PolicyId &&
                this.SelectionType == s.SelectionType &&
                this.Path == s.Path);
        }

        public policy_selections ConvertToPolicySelections()
        {
            return new policy_selections()
            {
                PolicyId = this.PolicyId,
                SelectionType = this.SelectionType,
                Path = this.Path
            };
        }

        /// <summary>
        /// The group id comes from the argument, not from this.GroupId, so a selection can be
        /// written under any group. ConvertToAgentPolicySelections does the same with agentId.
        /// </summary>
        public group_policy_selections ConvertToGroupPolicySelections(Int64 groupId)
        {
            return new group_policy_selections()
            {
                PolicyId = this.PolicyId,
                SelectionType = this.SelectionType,
                Path = this.Path,
                GroupId = groupId
            };
        }

        public agent_policy_selections ConvertToAgentPolicySelections(Int64 agentId)
        {
            return new agent_policy_selections()
            {
                PolicyId = this.PolicyId,
                SelectionType = this.SelectionType,
                Path = this.Path,
                AgentId = agentId
            };
        }
    }
}
