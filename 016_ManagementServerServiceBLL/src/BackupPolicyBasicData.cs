/*
 * Translates backup policy records between three database entity shapes (a plain policy row, a
 * group-to-policy link and an agent-to-policy link) and one flat data object. Reading goes through
 * the static ConvertToBackupPolicyBasicData overloads, and the sequence versions feed each element
 * to the single-record versions. Equals decides whether this object and any of those entity shapes
 * describe the same policy. ConvertToPolicy, ConvertToGroupPolicies and ConvertToAgentPolicies
 * build new entities in the other direction.
 */
using System;
using System.Collections.Generic;

namespace ManagementServer.Service.BLL
{
    public class BackupPolicyBasicData
    {
        public long PolicyId { get; set; }
        public string PolicyName { get; set; }
        public string PolicyDescription { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime LastModified { get; set; }
        /// <summary>
        /// Only the plain policy overload sets this explicitly. The group and agent overloads leave
        /// it at its default of false, so every converted object currently reports false.
        /// </summary>
        public bool IsInherited { get; set; }
        public string OwnerName { get; set; }

        public int PolicySelectionType { get; set; }

        /// <summary>
        /// These sequence overloads are lazy iterators, so nothing is converted until the result is
        /// enumerated. A null input sequence fails only at that point. A null element in the
        /// sequence becomes a null entry in the output rather than being skipped.
        /// </summary>
        public static IEnumerable<BackupPolicyBasicData> ConvertToBackupPolicyBasicData(IEnumerable<Database.Model.policy> policies)
        {
            foreach (var policy in policies)
            {
                yield return ConvertToBackupPolicyBasicData(policy);
            }
        }

        public static IEnumerable<BackupPolicyBasicData> ConvertToBackupPolicyBasicData(IEnumerable<Database.Model.group_policies> policies)
        {
            foreach (var policy in policies)
            {
                yield return ConvertToBackupPolicyBasicData(policy);
            }
        }

        public static IEnumerable<BackupPolicyBasicData> ConvertToBackupPolicyBasicData(IEnumerable<Database.Model.agent_policies> policies)
        {
            foreach (var policy in policies)
            {
                yield return ConvertToBackupPolicyBasicData(policy);
            }
        }

        /// <summary>
        /// Copies the row field for field. The null check lets callers pass the result of a lookup
        /// that found nothing straight through.
        /// </summary>
        public static BackupPolicyBasicData ConvertToBackupPolicyBasicData(Database.Model.policy policy)
        {
            if (policy == null)
            {
                return null;
            }

            return new BackupPolicyBasicData
            {
                PolicyId = policy.PolicyId,
                PolicyName = policy.PolicyName,
                PolicyDescription = policy.Description,
                CreationDate = policy.CreationDate,
                LastModified = policy.LastModified,
                IsInherited = false,
                OwnerName = policy.OwnerName,
                PolicySelectionType = policy.PolicySelectionType
            };
        }

        /// <summary>
        /// Dates come from the link row itself, while name, description, owner and selection type
        /// come from its related policy entity. That related entity must be loaded, or these reads
        /// throw a NullReferenceException.
        /// </summary>
        public static BackupPolicyBasicData ConvertToBackupPolicyBasicData(Database.Model.group_policies policy)
        {
            if (policy == null)
            {
                return null;
            }

            return new BackupPolicyBasicData
            {
                PolicyId = policy.PolicyId,
                PolicyName = policy.policy.PolicyName,
                PolicyDescription = policy.policy.Description,
                CreationDate = policy.CreationDate,
                LastModified = policy.LastModified,
                OwnerName = policy.policy.OwnerName,
                PolicySelectionType = policy.policy.PolicySelectionType
            };
        }

        /// <summary>
        /// Mirrors the group overload: dates come from the agent link row and the descriptive
        /// fields from the related policy, which must not be null.
        /// </summary>
        public static BackupPolicyBasicData ConvertToBackupPolicyBasicData(Database.Model.agent_policies policy)
        {
            if (policy == null)
            {
                return null;
            }

            return new BackupPolicyBasicData
            {
                PolicyId = policy.PolicyId,
                PolicyName = policy.policy.PolicyName,
                PolicyDescription = policy.policy.Description,
                CreationDate = policy.CreationDate,
                LastModified = policy.LastModified,
                OwnerName = policy.policy.OwnerName,
                PolicySelectionType = policy.policy.PolicySelectionType
            };
        }

        /// <summary>
        /// Dispatches on the runtime type to the matching typed overload, so one object can be
        /// compared against entities and against other data objects alike. Any other type, or null,
        /// yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is Database.Model.policy policy)
            {
                return this.Equals(policy);
            }

            if (obj is Database.Model.group_policies groupPolicy)
            {
                return this.Equals(groupPolicy);
            }

            if (obj is Database.Model.agent_policies agentPolicy)
            {
                return this.Equals(agentPolicy);
            }

            if (obj is BackupPolicyBasicData data)
            {
                return this.Equals(data);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only identity, name and description take part. Dates, owner, selection type and
        /// IsInherited are ignored. String comparison is ordinal and case-sensitive, so id 5 with
        /// name "Daily" does not equal a row with id 5 and name "daily".
        /// </summary>
        public bool Equals(Database.Model.policy p)
        {
            if (p == null)
            {
                return false;
            }

            return this.PolicyId == p.PolicyId && this.PolicyName == p.PolicyName &&
                   this.PolicyDescription == p.Description;
        }

        public bool Equals(Database.Model.group_policies p)
        {
            if (p == null)
            {
                return false;
            }

            return this.PolicyId == p.PolicyId && this.PolicyName == p.policy.PolicyName &&
                   this.PolicyDescription == p.policy.Description;
        }

        public bool Equals(Database.Model.agent_policies p)
        {
            if (p == null)
            {
                return false;
            }

            return this.PolicyId == p.PolicyId && this.PolicyName == p.policy.PolicyName &&
                   this.PolicyDescription == p.policy.Description;
        }

        public bool Equals(BackupPolicyBasicData p)
        {
            if (p == null)
            {
                return false;
            }

            return this.PolicyId == p.PolicyId && this.PolicyName == p.PolicyName &&
                   this.PolicyDescription == p.PolicyDescription;
        }

        /// <summary>
        /// PolicyId and OwnerName are not copied, so the new entity keeps their default values.
        /// </summary>
        public Database.Model.policy ConvertToPolicy()
        {
            return new Database.Model.policy()
            {
                PolicyName = this.PolicyName,
                Description = this.PolicyDescription,
                CreationDate = this.CreationDate,
                LastModified = this.LastModified,
                PolicySelectionType = this.PolicySelectionType
            };
        }

        /// <summary>
        /// The policy id comes from the parameter rather than from this object's PolicyId. Only the
        /// link's own columns are filled, and the name and description stay on the policy row.
        /// </summary>
        public Database.Model.group_policies ConvertToGroupPolicies(long policyId, long groupId)
        {
            return new Database.Model.group_policies()
            {
                PolicyId = policyId,
                CreationDate = this.CreationDate,
                LastModified = this.LastModified,
                GroupId = groupId
            };
        }

        /// <summary>
        /// Same as ConvertToGroupPolicies, but keyed by agent. Only the link row's columns are set.
        /// </summary>
        public Database.Model.agent_policies ConvertToAgentPolicies(long policyId, long agentId)
        {
            return new Database.Model.agent_policies()
            {
                PolicyId = policyId,
                CreationDate = this.CreationDate,
                LastModified = this.LastModified,
                AgentId = agentId
            };
        }
    }
}
