/*
 * Stores backup policies on three levels and resolves them for reading and writing: a base policy
 * row with its content rows, per-group override rows and per-agent override rows, joined through
 * group_policies and agent_policies links. Reading builds a BackupPolicy2 one category at a time,
 * taking each part from the agent's own rows if present, else from the nearest group found by
 * following ParentGroupId upward, else from the base policy. Updates compare the request with that
 * resolved view and stage only the parts that differ at the target level. They then either clear
 * overrides further down the tree or only stamp their LastModified. Duplicate names are rejected
 * with a FaultException carrying a ValidationFault. The private helpers never call SaveChanges, so
 * their changes are written by whichever later SaveChanges runs on the shared context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using ManagementServer.Service.BLL.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System.ServiceModel;

namespace ManagementServer.Service.BLL.Repository
{
    /// <summary>
    /// Implements IPolicyRepository over one ManagementServerDatabase context. The group tree is
    /// read through the static Group helpers and the groups table, and agents are looked up
    /// directly in the context, except for the disk and partition support flag.
    /// </summary>
    public class PolicyRepository : IPolicyRepository
    {
        /// <summary>
        /// Shared by all methods for the life of the repository. An entity loaded or added in one
        /// call stays tracked, and a SaveChanges in any method also writes whatever earlier calls
        /// left pending here.
        /// </summary>
        private readonly ManagementServerDatabase context;
        /// <summary>
        /// Used only by GetBackupPolicies(userName), to decide whether the caller sees every
        /// policy.
        /// </summary>
        private readonly UserRepository userRepository;
        /// <summary>
        /// Used only to read the disk and partition support flag in GetBackupPoliciesForAgent.
        /// </summary>
        private readonly IAgentRepository agentRepository;

        public PolicyRepository(ManagementServerDatabase context, UserRepository userRepository, IAgentRepository agentRepository)
        {
            this.context = context;
            this.userRepository = userRepository;
            this.agentRepository = agentRepository;
        }

        #region IPolicyRepository

        /// <summary>
        /// Creates a base policy and its content from newPolicy, owned by userName, and links it to
        /// one group or one agent when an id is given. Returns the entity after saving. A name
        /// already used by any policy raises the PolicyNameExists validation fault before anything
        /// is added to the context, so a rejected call leaves the context unchanged.
        /// </summary>
        public policy CreateBackupPolicy(BackupPolicy2 newPolicy, long? groupId, long? agentId, string userName)
        {
            ValidationFault policyValidation = new ValidationFault();            

            if (context.policies.Any(p => p.PolicyName == newPolicy.BasicData.PolicyName))
            {
                policyValidation.Details.Add(new ValidationDetail(LocalizedText.PolicyNameExists, "policy", "PolicyNameExists"));
            }

            if (!policyValidation.IsValid)
            {
                throw new FaultException<ValidationFault>(policyValidation);
            }

            // One timestamp serves as CreationDate and LastModified, and the link row copies it,
            // so a new policy and its link start with identical dates.
            DateTime now = DateTime.UtcNow;

            policy p = new policy
            {
                PolicyName = newPolicy.BasicData.PolicyName,
                Description = newPolicy.BasicData.PolicyDescription,
                CreationDate = now,
                LastModified = now,
                OwnerName = userName,
                PolicySelectionType = newPolicy.BasicData.PolicySelectionType
            };
            context.policies.Add(p);

            // Content rows are staged on p before any link is made; they are written by the same
            // SaveChanges below.
            CreateBackupPolicyContent(p, newPolicy);

            // groupId wins when both ids are given. With neither, the policy is created unassigned
            // and only the base rows are written.
            if (groupId != null)
            {
                // p has only been added to the context, not saved, when its PolicyId is copied
                // here. Setting the policy navigation as well ties the link to that new entity, so
                // Entity Framework relates the two rows when SaveChanges writes them.
                var groupPolicy = new group_policies()
                {
                    PolicyId = p.PolicyId,
                    GroupId = groupId.Value,
                    CreationDate = p.CreationDate,
                    LastModified = p.CreationDate,
                    policy = p
                };

                context.group_policies.Add(groupPolicy);
            }
            else if (agentId != null)
            {
                var agentPolicy = new agent_policies()
                {
                    PolicyId = p.PolicyId,
                    AgentId = agentId.Value,
                    CreationDate = p.CreationDate,
                    LastModified = p.CreationDate,
                    policy = p
                };

                context.agent_policies.Add(agentPolicy);
            }

            // One SaveChanges writes the policy, its content rows and the optional link together,
            // along with anything else pending on the shared context.
            context.SaveChanges();

            return p;
        }

        /// <summary>
        /// Treats the job id as a policy id and returns the agent that policy is linked to through
        /// agent_policies. JobIdNotFoundException is thrown when no policy has that id or when the
        /// policy has no agent link.
        /// </summary>
        public long GetAgentIdForJobId(long jobId)
        {

            var job = context.policies
                .Include(x => x.agent_policies)
                .SingleOrDefault(x => x.PolicyId == jobId);
            // The variable holds the agent_policies link, not an id. SingleOrDefault throws
            // InvalidOperationException when the policy is linked to more than one agent, so this
            // lookup works only for policies held by a single agent.
            var agentId = job?.agent_policies.SingleOrDefault();

            if (agentId == null)
            {
                throw new JobIdNotFoundException(jobId);
            }
            return agentId.AgentId;
        }

        public bool Exists(string policyName)
        {
            return context.policies.Any(p => p.PolicyName == policyName);
        }

        public List<BackupPolicyBasicData> GetBackupPolicies()
        {
            // Every base policy, sorted by name, with no owner filter; the user-aware overload
            // below returns this for administrators.
            return BackupPolicyBasicData.ConvertToBackupPolicyBasicData(context.policies.OrderBy(p => p.PolicyName)).ToList();
        }

        /// <summary>
        /// Administrators see all policies. Any other user sees only the policies whose OwnerName
        /// equals userName exactly, sorted by name. The user must be found by userRepository.Get,
        /// because its UserId is read straight away.
        /// </summary>
        public List<BackupPolicyBasicData> GetBackupPolicies(string userName)
        {
            User user = userRepository.Get(userName);
            if (userRepository.IsAdministrator(user.UserId))
            {
                return GetBackupPolicies();
            }

            return BackupPolicyBasicData.ConvertToBackupPolicyBasicData(context.policies.Where(p => p.OwnerName == userName).OrderBy(p => p.PolicyName)).ToList();
        }

        /// <summary>
        /// Lists the policies that reach a group, taken from the group itself and then from each
        /// parent up the ParentGroupId chain. Each entry is flagged when it is also linked to a
        /// group in the list returned by Group.GetParentGroupIdsList.
        /// </summary>
        public List<BackupPolicyBasicData> GetBackupPoliciesForGroup(long groupId)
        {
            var policies = GetBackupPoliciesForGroup(groupId, new List<long>());
            List<long> parentGroups = Group.GetParentGroupIdsList(context, groupId);
            foreach (BackupPolicyBasicData p in policies)
            {
                // Runs one query per policy. The group itself is not in parentGroups, so a policy
                // linked only to this group is not inherited. For example, a policy linked to
                // group 5 gives IsInherited false when listing group 5, and true when listing a
                // group whose parent list contains 5.
                p.IsInherited = context.group_policies.Any(g => g.PolicyId == p.PolicyId && parentGroups.Contains(g.GroupId));
            }

            return policies;
        }

        /// <summary>
        /// Lists the policies an agent receives: its own agent links first, then the policies of
        /// its group chain that it is not linked to directly. AgentIdNotFoundException is thrown
        /// when the agent row is missing.
        /// </summary>
        public List<BackupPolicyBasicData> GetBackupPoliciesForAgent(long agentId)
        {
            var agent = context.agents.SingleOrDefault(a => a.AgentId == agentId);
            if (agent == null)
            {
                throw new AgentIdNotFoundException(agentId);
            }

            // Direct links come first, sorted by policy name. Group policies are appended after
            // them in the order the group walk finds them, so the combined list is not sorted as a
            // whole.
            var result = BackupPolicyBasicData.ConvertToBackupPolicyBasicData(context.agent_policies.OrderBy(p => p.policy.PolicyName).Where(p => p.AgentId == agentId)).ToList();
            long groupId = agent.GroupId;
            // Ids of direct links are excluded from the group results, so a policy linked both to
            // the agent and to one of its groups appears once, as the agent's own entry.
            var policyIdsToExclude = result.Select(p => p.PolicyId).ToList();
            var groupPolicies = GetBackupPoliciesForGroup(groupId, new List<long>());

            result = result.Union(groupPolicies.Where(gp => !policyIdsToExclude.Contains(gp.PolicyId))).ToList();
            List<long> parentGroups = Group.GetParentGroupIdsList(context, groupId);
            // Unlike the group listing, the agent's own group is added here. A policy that also
            // reaches the agent through its own group or a parent counts as inherited, even when
            // it is linked to the agent too.
            parentGroups.Add(groupId);
            foreach (BackupPolicyBasicData p in result)
            {
                p.IsInherited = context.group_policies.Any(g => g.PolicyId == p.PolicyId && parentGroups.Contains(g.GroupId));
            }

            // if the agent doesn't support them, remove the disk and partition backups
            if (!agentRepository.GetAgentById(agentId).SupportsDiskAndPartitionBackup)
            {
                // GetAgentById is a second lookup of the same agent, made only to read this flag;
                // entries with any selection type other than FileSystem are dropped.
                result = result.Where(p => p.PolicySelectionType == Common.SelectionType.FileSystem).ToList();
            }

            return result;
        }

        /// <summary>
        /// Builds the policy as seen at one level. Base reads only the base rows, Group starts at
        /// groupId and walks up its parents, and Agent starts at the agent's own rows and then
        /// walks its group chain. categoriesToGet picks which parts to load; each flag is tested on
        /// its own, so All or any combination of single flags works. Returns null when basic data
        /// was requested and no row for policyId exists at any level.
        /// </summary>
        public BackupPolicy2 GetBackupPolicy(long policyId, long? groupId, long? agentId, BackupPolicyType type, BackupPolicyCategory categoriesToGet)
        {
            // Group needs groupId and Agent needs agentId; Base ignores both.
            if ((type == BackupPolicyType.Group && groupId == null) || (type == BackupPolicyType.Agent && agentId == null))
            {
                throw new InvalidOperationException("Missing required parameters.");
            }

            BackupPolicy2 backupPolicy = new BackupPolicy2();

            // For Agent, the agent's current group replaces any groupId passed in, so the group
            // walk starts where the agent sits. If the agent row is missing, groupId stays as
            // passed.
            if (type == BackupPolicyType.Agent)
            {
                var agent = context.agents.SingleOrDefault(a => a.AgentId == agentId);
                if (agent != null)
                {
                    groupId = agent.GroupId;
                }
            }

            if (categoriesToGet.HasFlag(BackupPolicyCategory.All) || categoriesToGet.HasFlag(BackupPolicyCategory.BasicData))
            {
                backupPolicy.BasicData = GetBackupPolicyBasicData(policyId, groupId, agentId, type);
                if (backupPolicy.BasicData == null)
                {
                    return null;
                }
            }

            if (categoriesToGet.HasFlag(BackupPolicyCategory.All) || categoriesToGet.HasFlag(BackupPolicyCategory.CustomSelection))
            {
                backupPolicy.CustomSelection = GetBackupPolicyCustomSelection(policyId, groupId, agentId, type);
            }

            if (categoriesToGet.HasFlag(BackupPolicyCategory.All) || categoriesToGet.HasFlag(BackupPolicyCategory.Selections))
            {
                backupPolicy.Selections = GetBackupPolicySelections(policyId, groupId, agentId, type);
            }

            // Custom selection and explicit selections are resolved separately and can both come
            // back. ResolveInvalidSelections keeps whichever applies and clears the other. It must
            // run before the copy below, because it reads the entity's agent_policies and
            // group_policies collections.
            if (backupPolicy.CustomSelection != null && backupPolicy.Selections != null && backupPolicy.Selections.Count > 0)
            {
                ResolveInvalidSelections(backupPolicy, groupId, agentId);
            }

            // Replaces the tracked custom_selection with a new object carrying only its id, name
            // and masks, so the result no longer refers to the context's entity or its navigation
            // collections.
            if (backupPolicy.CustomSelection != null)
            {
                backupPolicy.CustomSelection = new custom_selection
                {
                    CustomSelectionId = backupPolicy.CustomSelection.CustomSelectionId,
                    CustomSelectionName = backupPolicy.CustomSelection.CustomSelectionName,
                    IncludeMask = backupPolicy.CustomSelection.IncludeMask,
                    ExcludeMask = backupPolicy.CustomSelection.ExcludeMask
                };
            }

            if (categoriesToGet.HasFlag(BackupPolicyCategory.All) || categoriesToGet.HasFlag(BackupPolicyCategory.Device))
            {
                backupPolicy.Device = GetBackupPolicyDevice(policyId, groupId, agentId, type);
            }

            if (categoriesToGet.HasFlag(BackupPolicyCategory.All) || categoriesToGet.HasFlag(BackupPolicyCategory.Settings))
            {
                backupPolicy.Settings = GetBackupPolicySettings(policyId, groupId, agentId, type);
            }

            if (categoriesToGet.HasFlag(BackupPolicyCategory.All) || categoriesToGet.HasFlag(BackupPolicyCategory.Schedule))
            {
                backupPolicy.Schedule = GetBackupPolicySchedule(policyId, groupId, agentId, type);
            }

            return backupPolicy;
        }

        /// <summary>
        /// Links an existing policy to a group and saves. Returns false without saving when the
        /// link already exists. The policy navigation is filled from the context, so the new row
        /// refers to the tracked policy.
        /// </summary>
        public bool AddBackupPolicyToGroup(long policyId, long groupId)
        {
            var existingGroupPolicy = context.group_policies.Any(p => p.PolicyId == policyId && p.GroupId == groupId);
            if (existingGroupPolicy == true)
                return false;
            DateTime now = DateTime.UtcNow;
            var groupPolicy = new group_policies()
            {
                PolicyId = policyId,
                GroupId = groupId,
                CreationDate = now,
                LastModified = now,
                policy = context.policies.SingleOrDefault(p => p.PolicyId == policyId)
            };

            context.group_policies.Add(groupPolicy);
            context.SaveChanges();

            return true;
        }

        /// <summary>
        /// Links a policy to an agent unless already linked, then saves. The result is the
        /// SaveChanges count, so an existing link normally gives 0. Anything else pending on the
        /// shared context is written and counted as well.
        /// </summary>
        public int AddBackupPolicyToAgent(long policyId, long agentId)
        {
            var existingAgentPolicy = context.agent_policies.Any(p => p.PolicyId == policyId && p.AgentId == agentId);
            if (existingAgentPolicy == false)
            {
                DateTime now = DateTime.UtcNow;
                var agentPolicy = new agent_policies()
                {
                    PolicyId = policyId,
                    AgentId = agentId,
                    CreationDate = now,
                    LastModified = now,
                    policy = context.policies.SingleOrDefault(p => p.PolicyId == policyId),
                    agent = context.agents.SingleOrDefault(x => x.AgentId == agentId)
                };

                context.agent_policies.Add(agentPolicy);
            }

            return context.SaveChanges();
        }

        /// <summary>
        /// Removes the base policy row and returns the number of entries SaveChanges wrote. An
        /// unknown id removes nothing and normally returns 0.
        /// </summary>
        public int DeleteBackupPolicy(long policyId)
        {
            policy p = context.policies.SingleOrDefault(a => a.PolicyId == policyId);
            if (p != null)
            {
                context.policies.Remove(p);
            }

            return context.SaveChanges();
        }

        /// <summary>
        /// Removes a policy's links from a whole subtree: the named group, every subgroup from
        /// Group.GetSubGroupIdsList, and every agent in any of them. Nothing is touched, and 0 is
        /// returned, unless the named group has its own link.
        /// </summary>
        public int DeleteBackupPolicyForGroup(long policyId, long groupId)
        {
            int itemsDeleted = 0;
            var groupPolicy = context.group_policies.SingleOrDefault(p => p.PolicyId == policyId && p.GroupId == groupId);
            if (groupPolicy == null)
            {
                return itemsDeleted;
            }

            List<long> groupIds = Group.GetSubGroupIdsList(context, groupId);
            groupIds.Add(groupId);
            foreach (long gId in groupIds)
            {
                // ToList ends the query before DeleteBackupPolicyForAgent, which saves on the same
                // context, runs for each agent. Each of those calls saves on its own, so agent
                // links are written before any group link is removed.
                foreach (long agentId in context.agents.Where(a => a.GroupId == gId).Select(a => a.AgentId).ToList())
                {
                    itemsDeleted += DeleteBackupPolicyForAgent(policyId, agentId);
                }

                // Subgroups may or may not carry their own link; only existing ones are removed.
                groupPolicy = context.group_policies.SingleOrDefault(p => p.PolicyId == policyId && p.GroupId == gId);
                if (groupPolicy != null)
                {
                    context.group_policies.Remove(groupPolicy);
                }
            }

            // Example: group 3 has subgroup 4, one linked agent sits in each, and both groups are
            // linked. The two agent calls return 1 each, the final save writes 2 group removals,
            // and 4 is returned, assuming nothing else is pending on the context.
            return context.SaveChanges() + itemsDeleted;
        }

        /// <summary>
        /// Removes one agent link, if present, and saves. Returns the SaveChanges count, which is 0
        /// when there was no link and nothing else pending.
        /// </summary>
        public int DeleteBackupPolicyForAgent(long policyId, long agentId)
        {
            var agentPolicy = context.agent_policies.SingleOrDefault(p => p.PolicyId == policyId && p.AgentId == agentId);
            if (agentPolicy != null)
            {
                context.agent_policies.Remove(agentPolicy);
            }

            return context.SaveChanges();
        }

        /// <summary>
        /// Clears overrides without saving, and only when the named group holds a link to the
        /// policy. Children resets the override rows of every agent in the group and its subgroups
        /// and of every subgroup, but not the named group's own override. Group resets only that
        /// one. The two flags can be combined.
        /// </summary>
        public void ResetBackupPolicyForGroup(long policyId, long groupId, BackupPolicyResetType resetType)
        {
            if (context.group_policies.SingleOrDefault(p => p.PolicyId == policyId && p.GroupId == groupId) != null)
            {
                if (resetType.HasFlag(BackupPolicyResetType.Children))
                {
                    List<long> groupIds = Group.GetSubGroupIdsList(context, groupId);
                    groupIds.Add(groupId);
                    foreach (long gId in groupIds)
                    {
                        foreach (long agentId in context.agents.Where(a => a.GroupId == gId).Select(a => a.AgentId).ToList())
                        {
                            ResetBackupPolicyForAgent(policyId, agentId);
                        }
 
                        if (gId != groupId)
                        {
                            // Two arguments select the private overload, which clears a single
                            // group's rows and does not recurse; the outer loop already covers the
                            // subtree.
                            ResetBackupPolicyForGroup(policyId, gId);
                        }
                    }
                }

                if (resetType.HasFlag(BackupPolicyResetType.Group))
                {
                    ResetBackupPolicyForGroup(policyId, groupId);
                }
            }
        }

        /// <summary>
        /// Clears an agent's override of the policy but keeps the agent link itself. The custom
        /// selection is unset and the device, schedule, settings and selection rows are removed, so
        /// later reads fall back to the group chain and the base policy. LastModified is stamped,
        /// and the removals are only staged on the context.
        /// </summary>
        public void ResetBackupPolicyForAgent(long policyId, long agentId)
        {
            var agentPolicy = context.agent_policies.SingleOrDefault(p => p.PolicyId == policyId && p.AgentId == agentId);
            if (agentPolicy != null)
            {
                agentPolicy.LastModified = DateTime.UtcNow;
                agentPolicy.CustomSelection = null;

                if (agentPolicy.agent_policy_device != null)
                {
                    context.agent_policy_device.Remove(agentPolicy.agent_policy_device);
                }

                if (agentPolicy.agent_policy_schedule != null)
                {
                    context.agent_policy_schedule.Remove(agentPolicy.agent_policy_schedule);
                }

                if (agentPolicy.agent_policy_settings != null)
                {
                    context.agent_policy_settings.Remove(agentPolicy.agent_policy_settings);
                }

                if (agentPolicy.agent_policy_selections != null)
                {
                    // ToList takes a copy first, because removing an entity from the context also
                    // takes it out of this navigation collection while it is being enumerated.
                    agentPolicy.agent_policy_selections.ToList().ForEach(x => context.agent_policy_selections.Remove(x));
                }
            }
        }

        /// <summary>
        /// Updates a base policy from a full BackupPolicy2 whose BasicData.PolicyId names it, and
        /// the name must not be used by any other policy. When CheckBackupPolicyChanged finds and
        /// stages a difference, every group and agent linked to the policy is handled according to
        /// applyChangesToGroupsAndAgents. Either they lose their overrides, or they only get a new
        /// LastModified.
        /// </summary>
        public void UpdateBackupPolicy(BackupPolicy2 policy, bool applyChangesToGroupsAndAgents)
        {
            long policyId = policy.BasicData.PolicyId;

            ValidationFault policyValidation = new ValidationFault();

            // The PolicyId test excludes the policy itself, so keeping the current name passes.
            if (context.policies.Any(p => p.PolicyId != policyId && p.PolicyName == policy.BasicData.PolicyName))
            {
                policyValidation.Details.Add(new ValidationDetail(LocalizedText.PolicyNameExists, "policy", "PolicyNameExists"));
            }

            if (!policyValidation.IsValid)
            {
                throw new FaultException<ValidationFault>(policyValidation);
            }

            if (CheckBackupPolicyChanged(policyId, policy))
            {                
                // Both lists are read before any reset. Override rows hang off link rows, so these
                // lists cover every group and agent that can hold an override of this policy.
                List<long> groupsAffected = context.group_policies.Where(g => g.PolicyId == policyId).Select(g => g.GroupId).ToList();
                List<long> agentsAffected = context.agent_policies.Where(a => a.PolicyId == policyId).Select(a => a.AgentId).ToList();

                if (applyChangesToGroupsAndAgents)
                {
                    foreach (long gId in groupsAffected)
                    {
                        ResetBackupPolicyForGroup(policyId, gId);
                    }
                    
                    foreach (long aId in agentsAffected)
                    {
                        ResetBackupPolicyForAgent(policyId, aId);
                    }
                }
                else
                {
                    // One timestamp for every link, so they all show the same modification time.
                    DateTime now = DateTime.UtcNow;
                    foreach (long gId in groupsAffected)
                    {
                        UpdateGroupBackupPolicyLastModified(policyId, gId, now);
                    }
                    foreach (long aId in agentsAffected)
                    {
                        UpdateAgentBackupPolicyLastModified(policyId, aId, now);
                    }
                }
            }
        }

        /// <summary>
        /// Stores a group-level override of the policy and saves. Returns false, without saving,
        /// when the policy as the group currently resolves it already equals the request. With
        /// applyChangesToSubgroupsAndAgents the overrides below the group are cleared so the new
        /// values reach them; otherwise those rows only get a fresh LastModified.
        /// </summary>
        public bool UpdateBackupPolicyForGroup(long groupId, BackupPolicy2 policy, bool applyChangesToSubgroupsAndAgents)
        {
            ValidationFault policyValidation = new ValidationFault();

            if (!policyValidation.IsValid)
            {
                throw new FaultException<ValidationFault>(policyValidation);
            }

            long policyId = policy.BasicData.PolicyId;

            if (!CheckGroupBackupPolicyChanged(policyId, groupId, policy))
            {
                return false;
            }

            if (applyChangesToSubgroupsAndAgents)
            {
                // Children without Group keeps the override that CheckGroupBackupPolicyChanged has
                // just staged for this group.
                ResetBackupPolicyForGroup(policyId, groupId, BackupPolicyResetType.Children);
            }
            else
            {
                DateTime newLastModified = DateTime.UtcNow;
                // The group's own link already got its timestamp in CheckGroupBackupPolicyChanged;
                // this covers the agents and subgroups beneath it.
                UpdateBackupPolicyLastModifiedToChildren(policyId, groupId, newLastModified);
            }

            context.SaveChanges();

            return true;
        }

        /// <summary>
        /// Stores an agent-level override of the policy and returns whether SaveChanges wrote
        /// anything. The request is compared with the full view the agent resolves now, which may
        /// come from its own rows, its groups or the base policy. Only the parts that differ become
        /// agent rows, and an agent link is created if the agent had none.
        /// </summary>
        public bool UpdateBackupPolicyForAgent(long agentId, BackupPolicy2 updatedBackupPolicy)
        {
            long policyId = updatedBackupPolicy.BasicData.PolicyId;
            BackupPolicy2 currentBackupPolicy = GetBackupPolicy(policyId, null, agentId, BackupPolicyType.Agent, BackupPolicyCategory.All);

            if (updatedBackupPolicy.Equals(currentBackupPolicy))
            {
                return false;
            }

            DateTime now = DateTime.UtcNow;
            // A new link gets both the key values and the policy navigation, and becomes the
            // parent of the override rows added below.
            var agentPolicy = context.agent_policies.SingleOrDefault(p => p.PolicyId == policyId && p.AgentId == agentId);
            if (agentPolicy == null)
            {
                agentPolicy = new agent_policies
                {
                    PolicyId = updatedBackupPolicy.BasicData.PolicyId,
                    AgentId = agentId,
                    CreationDate = now
                };
                context.agent_policies.Add(agentPolicy);
                agentPolicy.policy = context.policies.SingleOrDefault(p => p.PolicyId == policyId);
            }

            agentPolicy.LastModified = now;

            if (updatedBackupPolicy.CustomSelection != currentBackupPolicy.CustomSelection)
            {
                if (updatedBackupPolicy.CustomSelection != null)
                {
                    agentPolicy.CustomSelection = context.custom_selection.SingleOrDefault(c => c.CustomSelectionId == updatedBackupPolicy.CustomSelection.CustomSelectionId);
                }
                else
                {
                    agentPolicy.CustomSelection = null;
                }
            }

            // Selections are replaced wholesale: every stored agent selection is removed and every
            // incoming one added. An empty incoming list therefore leaves the agent with no
            // selection rows of its own, and reads fall back to the group chain.
            if (currentBackupPolicy.Selections != null)
            {
                agentPolicy.agent_policy_selections.ToList().ForEach(x => context.agent_policy_selections.Remove(x));
            }

            if (updatedBackupPolicy.Selections != null)
            {
                foreach (BackupPolicySelection selection in updatedBackupPolicy.Selections)
                {
                    agent_policy_selections selectionToAdd = selection.ConvertToAgentPolicySelections(agentId);
                    selectionToAdd.agent_policies = agentPolicy;
                    context.agent_policy_selections.Add(selectionToAdd);
                }
            }

            // When the device differs, a missing agent device row is created from the incoming
            // values; otherwise the existing row is updated in place through ApplyChanges. The
            // converted object is used only in the first case.
            if (!updatedBackupPolicy.Device.Equals(currentBackupPolicy.Device))
            {
                var deviceToAdd = updatedBackupPolicy.Device.ConvertToAgentPolicyDevice(agentId);

                if (agentPolicy.agent_policy_device == null)
                {
                    deviceToAdd.agent_policies = agentPolicy;
                    context.agent_policy_device.Add(deviceToAdd);
                }
                else
                {
                    updatedBackupPolicy.Device.ApplyChanges(agentPolicy.agent_policy_device);
                }
            }

            if (!updatedBackupPolicy.Settings.Equals(currentBackupPolicy.Settings))
            {
                // Settings follow the same create-or-update pattern, with extra handling for
                // secrets, because the view sent back may carry stored encrypted values or leave a
                // password empty.
                if (agentPolicy.agent_policy_settings == null)
                {
                    // These come from the resolved view. For an agent with no settings row of its
                    // own, that view is the group chain's or the base policy's settings, so a new
                    // agent row can take over an inherited password.
                    string currentRunAsPassword = currentBackupPolicy.Settings.RunAsPassword;
                    string currentSmptPassword = currentBackupPolicy.Settings.EmailSMTPPassword;

                    agent_policy_settings settingsToAdd = updatedBackupPolicy.Settings.ConvertToAgentPolicySettings(agentId);

                    // A password or the secret key sent back as it was read is the stored value, already
                    // encrypted, and is kept as it is.
                    settingsToAdd.RunAsPassword = !string.IsNullOrEmpty(currentBackupPolicy.Settings.RunAsPassword) && updatedBackupPolicy.Settings.RunAsPassword == currentBackupPolicy.Settings.RunAsPassword ? currentBackupPolicy.Settings.RunAsPassword : settingsToAdd.RunAsPassword;
                    settingsToAdd.EmailSMTPPassword = !string.IsNullOrEmpty(currentBackupPolicy.Settings.EmailSMTPPassword) && updatedBackupPolicy.Settings.EmailSMTPPassword == currentBackupPolicy.Settings.EmailSMTPPassword ? currentBackupPolicy.Settings.EmailSMTPPassword : settingsToAdd.EmailSMTPPassword;
                    settingsToAdd.NetworkCredentialsPassword = !string.IsNullOrEmpty(currentBackupPolicy.Settings.NetworkCredentialsPassword) && updatedBackupPolicy.Settings.NetworkCredentialsPassword == currentBackupPolicy.Settings.NetworkCredentialsPassword ? currentBackupPolicy.Settings.NetworkCredentialsPassword : settingsToAdd.NetworkCredentialsPassword;
                    settingsToAdd.SecretKey = !string.IsNullOrEmpty(currentBackupPolicy.Settings.SecretKey) && updatedBackupPolicy.Settings.SecretKey == currentBackupPolicy.Settings.SecretKey ? currentBackupPolicy.Settings.SecretKey : settingsToAdd.SecretKey;

                    // Keep current RunAsPassword if no new password was sent
                    if (!settingsToAdd.RunAsLoggedIn && string.IsNullOrEmpty(settingsToAdd.RunAsPassword))
                    {
                        // Example: the group stores a RunAs password, and the request has
                        // RunAsLoggedIn false with an empty password. The new agent row then gets
                        // the group's stored password instead of an empty one.
                        settingsToAdd.RunAsPassword = currentRunAsPassword;
                    }

                    // Keep current smtp password if no new one was sent
                    if (settingsToAdd.EmailSMTPAuthenticate.HasValue)
                    {
                        // Applies only when authentication is explicitly on; a null or false flag
                        // leaves whatever the conversion produced.
                        if (settingsToAdd.EmailSMTPAuthenticate.Value && String.IsNullOrEmpty(settingsToAdd.EmailSMTPPassword))
                        {
                            settingsToAdd.EmailSMTPPassword = currentSmptPassword;
                        }
                    }

                    // Keep current Network Credentials password if no new one was sent
                    string currentNetworkCredentialsPassword = currentBackupPolicy.Settings.NetworkCredentialsPassword;

                    if (!string.IsNullOrEmpty(settingsToAdd.NetworkCredentialsUser))
                    {
                        // Unlike the other two passwords, only null counts as not sent here, so an
                        // empty string is kept and clears the network password. Without a user
                        // name the fallback is skipped entirely.
                        if ((settingsToAdd.NetworkCredentialsPassword == null))
                        {
                            settingsToAdd.NetworkCredentialsPassword = currentNetworkCredentialsPassword;
                        }
                    }

                    // The new settings row hangs off the agent link, which may itself have been
                    // created in this call.
                    settingsToAdd.agent_policies = agentPolicy;
                    context.agent_policy_settings.Add(settingsToAdd);
                }
                else
                {
                    // Keep current RunAsPassword if no new password was sent
                    string currentRunAsPassword = agentPolicy.agent_policy_settings.RunAsPassword;
                    // The stored values are read before ApplyChanges overwrites the row, so they
                    // can be put back when the request leaves a password out.
                    string currentSmptPassword = agentPolicy.agent_policy_settings.EmailSMTPPassword;
                    string currentNetworkCredentialsPassword = agentPolicy.agent_policy_settings.NetworkCredentialsPassword;

                    updatedBackupPolicy.Settings.ApplyChanges(agentPolicy.agent_policy_settings);

                    // These tests look at the request, not at the row after ApplyChanges. For
                    // example, RunAsLoggedIn false with a null or empty password restores the
                    // previous RunAs password.
                    if (!updatedBackupPolicy.Settings.RunAsLoggedIn && string.IsNullOrEmpty(updatedBackupPolicy.Settings.RunAsPassword))
                    {
                        agentPolicy.agent_policy_settings.RunAsPassword = currentRunAsPassword;
                    }

                    // Keep current Network Credentials password if no new one was sent

                    if (!string.IsNullOrEmpty(updatedBackupPolicy.Settings.NetworkCredentialsUser))
                    {
                        if ((updatedBackupPolicy.Settings.NetworkCredentialsPassword == null))
                        {
                            agentPolicy.agent_policy_settings.NetworkCredentialsPassword = currentNetworkCredentialsPassword;
                        }
                    }

                    // Keep current smtp password if no new one was sent
                    if (updatedBackupPolicy.Settings.EmailSMTPAuthenticate.HasValue)
                    {
                        if (updatedBackupPolicy.Settings.EmailSMTPAuthenticate.Value && String.IsNullOrEmpty(updatedBackupPolicy.Settings.EmailSMTPPassword))
                        {
                            agentPolicy.agent_policy_settings.EmailSMTPPassword = currentSmptPassword;
                        }
                    }
                }
            }

            // The schedule follows the same create-or-update pattern.
            if (!updatedBackupPolicy.Schedule.Equals(currentBackupPolicy.Schedule))
            {
                if (agentPolicy.agent_policy_schedule == null)
                {
                    var scheduleToAdd = updatedBackupPolicy.Schedule.ConvertToAgentPolicySchedule(agentId);
                    scheduleToAdd.agent_policies = agentPolicy;
                    context.agent_policy_schedule.Add(scheduleToAdd);
                }
                else
                {
                    updatedBackupPolicy.Schedule.ApplyChanges(agentPolicy.agent_policy_schedule);
                }
            }

            // True when at least one entry was written; anything else pending on the shared
            // context also counts.
            return context.SaveChanges() > 0;
        }

        /// <summary>
        /// Lists every agent the policy reaches: agents linked directly, plus all agents in a
        /// linked group or in any subgroup of one. Union removes duplicates. Example: the policy is
        /// linked to agent 10 and to group 3, which holds no agents of its own and whose subgroup 4
        /// holds agents 11 and 12. The result is 10, 11 and 12.
        /// </summary>
        public List<long> GetAgentIdsWithBackupPolicy(long policyId)
        {
            var groupIds = GetGroupIdsWithBackupPolicy(policyId);

            List<long> agentIdsWithPolicy = context.agent_policies.
                                                Where(ap => ap.PolicyId == policyId).
                                                Select(ap => ap.AgentId).
                                                ToList();

            List<long> agentIdsWithPolicyInGroup = context.agents.
                                                        Where(a => groupIds.Contains(a.GroupId)).
                                                        Select(a => a.AgentId).
                                                        ToList();
            agentIdsWithPolicy = agentIdsWithPolicy.Union(agentIdsWithPolicyInGroup).ToList();

            return agentIdsWithPolicy;
        }

        /// <summary>
        /// Deletes the policies owned by userName that no group or agent link uses, then saves.
        /// Example: the user owns policies 1, 2 and 3, 2 is linked to a group and 3 to an agent, so
        /// only 1 is removed.
        /// </summary>
        public void DeleteUnusedBackupPolicyForUser(string userName)
        {
            List<long> usersPolicyIds = context.policies.Where(p => p.OwnerName == userName).Select(p => p.PolicyId).ToList();

            List<long> groupPolicyIds = context.group_policies.Where(p => usersPolicyIds.Contains(p.PolicyId)).Select(p => p.PolicyId).ToList();
            List<long> agentPolicyIds = context.agent_policies.Where(p => usersPolicyIds.Contains(p.PolicyId)).Select(p => p.PolicyId).ToList();
            List<long> policiesToDelete = usersPolicyIds.Except(groupPolicyIds.Union(agentPolicyIds)).ToList();

            // The matching policies are loaded with ToList before removal, so the query is
            // finished before the context's set is changed.
            context.policies.Where(p => policiesToDelete.Contains(p.PolicyId)).ToList().ForEach(p => context.policies.Remove(p));

            context.SaveChanges();
        }

        #endregion

        /// <summary>
        /// Returns the groups linked to the policy plus every subgroup of each, without duplicates.
        /// </summary>
        private List<long> GetGroupIdsWithBackupPolicy(long policyId)
        {
            List<long> groupIdsWithPolicy = context.group_policies.
                                                Where(gp => gp.PolicyId == policyId).
                                                Select(gp => gp.GroupId).
                                                ToList();

            List<long> childGroupIds = new List<long>();
            foreach (long groupId in groupIdsWithPolicy)
            {
                // Union on each pass keeps the list distinct when linked groups share subgroups,
                // for example when both a group and one of its subgroups are linked.
                childGroupIds =
                    childGroupIds.Union(
                        Group.GetSubGroupIdsList(context, groupId)).ToList();
            }

            return groupIdsWithPolicy.Union(childGroupIds).ToList();
        }

        /// <summary>
        /// When both a custom selection and explicit selections were resolved, decides which one
        /// the view keeps and clears the other. Callers pass a non-null CustomSelection and a
        /// non-empty Selections list. The selections come from a single level (agent, one group or
        /// base), so the first entry tells where all of them were set.
        /// </summary>
        private void ResolveInvalidSelections(BackupPolicy2 policy, long? groupId, long? agentId)
        {
            // Holds the parent list plus the group itself, and stays empty when no group is known.
            List<long> groupIds = new List<long>();
            if (groupId != null)
            {
                groupIds = Group.GetParentGroupIdsList(context, groupId.Value);
                groupIds.Add(groupId.Value);
            }

            // check if custom selection is assigned to the agent and was used for current selection
            if (agentId != null && policy.CustomSelection.agent_policies.Any(p => p.PolicyId == policy.BasicData.PolicyId && p.AgentId == agentId))
            {
                // The custom selection is set on this agent's own link for this policy, the
                // nearest level possible, so the explicit selections give way to it.
                policy.Selections.Clear();
                return;
            }

            // else, if a custom selection is assigned to a group or parent group and was used for current selection,
            // try to resolve invalid selections
            if (policy.Selections[0].AgentId != null)
            {
                // Selections set on the agent are nearer than any group or base custom selection,
                // so the custom selection is dropped.
                policy.CustomSelection = null;
            }
            else if (groupId != null && policy.CustomSelection.group_policies.Any(p => p.PolicyId == policy.BasicData.PolicyId && (p.GroupId == groupId || groupIds.Contains(p.GroupId))))
            {
                // The custom selection is set for this policy on the group or one of its parents.
                // The walk goes up from the group and stops at the first level that holds either
                // one. Selections are tested first, so when both sit on the same group, the
                // selections win.
                group currentGroup = context.groups.SingleOrDefault(g => g.GroupId == groupId);

                while (currentGroup != null)
                {
                    // custom selection is assigned ot group, it's valid
                    if (policy.Selections[0].GroupId == currentGroup.GroupId)
                    {
                        // The selections found at this level are at least as near as the custom
                        // selection.
                        policy.CustomSelection = null;
                        return;
                    }
                    
                    // if custom selection is assigned to parent group but the
                    // selection was configured on a child group, the selection is invalid
                    if (policy.CustomSelection.group_policies.Any(p => p.GroupId == currentGroup.GroupId))
                    {
                        // The custom selection is linked to this group, while the selections sit
                        // higher up or in the base policy. Example: with an agent in group 7 under
                        // 5, selections on 5 and the custom selection on 7, the walk meets 7 first
                        // and clears the selections; swapping the two, it meets the selections on
                        // 7 and drops the custom selection.
                        policy.Selections.Clear();
                        return;
                    }

                    // Moves to the parent group. A null ParentGroupId finds no group, which ends
                    // the loop.
                    currentGroup = context.groups.SingleOrDefault(g => g.GroupId == currentGroup.ParentGroupId);
                }
            }
            else
            {
                // The custom selection is not set on this agent or anywhere the group check above
                // looks, so it is dropped in favour of the explicit selections.
                policy.CustomSelection = null;
            }
        }

        /// <summary>
        /// Walks from groupId up the ParentGroupId chain, collecting the policies linked at each
        /// level and skipping ids already collected, so each policy appears once, as found at the
        /// nearest level. Every group on the way must exist, because the lookup result is
        /// dereferenced directly. The caller's exclusion list is not modified, since Union builds a
        /// new list on each pass.
        /// </summary>
        private List<BackupPolicyBasicData> GetBackupPoliciesForGroup(long? groupId, List<long> policyIdsToExclude)
        {
            List<BackupPolicyBasicData> result = new List<BackupPolicyBasicData>();

            List<BackupPolicyBasicData> partialResult;
            do
            {
                partialResult = BackupPolicyBasicData.ConvertToBackupPolicyBasicData(context.group_policies.Where(p => !policyIdsToExclude.Contains(p.PolicyId) && p.GroupId == groupId)).ToList();
                result = result.Union(partialResult).ToList();
                policyIdsToExclude = policyIdsToExclude.Union(result.Select(p => p.PolicyId)).ToList();

                groupId = context.groups.SingleOrDefault(g => g.GroupId == groupId).ParentGroupId;
            } while (groupId != null);

            return result;
        }

        /// <summary>
        /// Stages the content rows of a new base policy, each only when the request has it: a
        /// custom selection link, selection rows, and single device, settings and schedule rows,
        /// all attached to p. Nothing is saved here.
        /// </summary>
        private void CreateBackupPolicyContent(policy p, BackupPolicy2 newPolicy)
        {
            if (newPolicy.CustomSelection != null)
            {
                // The custom selection is looked up by id in the context; an unknown id leaves the
                // join row with no custom selection.
                p.policy_custom_selections.Add(new policy_custom_selection { custom_selection = context.custom_selection.SingleOrDefault(c => c.CustomSelectionId == newPolicy.CustomSelection.CustomSelectionId) });
            }

            if (newPolicy.Selections != null)
            {
                foreach (BackupPolicySelection selection in newPolicy.Selections)
                {
                    policy_selections selectionToAdd = selection.ConvertToPolicySelections();
                    this.context.policy_selections.Add(selectionToAdd);
                    p.policy_selections.Add(selectionToAdd);
                }
            }

            if (newPolicy.Device != null)
            {
                policy_device deviceToAdd = newPolicy.Device.ConvertToPolicyDevice();
                context.policy_device.Add(deviceToAdd);
                p.policy_device = deviceToAdd;
                deviceToAdd.policy = p;
            }

            if (newPolicy.Settings != null)
            {
                policy_settings settingsToAdd = newPolicy.Settings.ConvertToPolicySettings();
                context.policy_settings.Add(settingsToAdd);
                p.policy_settings = settingsToAdd;
            }

            if (newPolicy.Schedule != null)
            {
                policy_schedule scheduleToAdd = newPolicy.Schedule.ConvertToPolicySchedule();
                context.policy_schedule.Add(scheduleToAdd);
                p.policy_schedule = scheduleToAdd;
            }
        }

        /// <summary>
        /// Finds basic data at the level asked: the agent's own link, then the group and its
        /// parents, then the base policy. IsInherited then depends on where the search stopped. It
        /// is false for Base; otherwise it is true when a group in that group's parent list, plus
        /// the group itself for Agent, is linked to the policy.
        /// </summary>
        private BackupPolicyBasicData GetBackupPolicyBasicData(long policyId, long? groupId, long? agentId, BackupPolicyType type)
        {
            BackupPolicyBasicData basicData = null;
            if (type == BackupPolicyType.Agent)
            {
                basicData = BackupPolicyBasicData.ConvertToBackupPolicyBasicData(context.agent_policies.Include(x => x.policy).SingleOrDefault(p => p.PolicyId == policyId && p.AgentId == agentId));
            }

            // Group always walks the chain; Agent walks it only when the agent has no link of its
            // own.
            if (type == BackupPolicyType.Group || (type == BackupPolicyType.Agent && basicData == null))
            {
                // search in current group or parent groups until a policy with the policyId is found
                do
                {
                    // groupId is moved up in place, so after the loop it names the group where the
                    // row was found.
                    basicData = BackupPolicyBasicData.ConvertToBackupPolicyBasicData(context.group_policies.Include(x => x.policy).SingleOrDefault(p => p.PolicyId == policyId && p.GroupId == groupId));
                    if (basicData == null)
                    {
                        groupId = context.groups.SingleOrDefault(g => g.GroupId == groupId).ParentGroupId;
                    }
                } while (groupId != null && basicData == null);
            }

            // The base row is the last fallback for every type, and the only source for Base.
            if (type == BackupPolicyType.Base || basicData == null)
            {
                basicData = BackupPolicyBasicData.ConvertToBackupPolicyBasicData(context.policies.SingleOrDefault(p => p.PolicyId == policyId));
            }

            if (basicData != null)
            {
                if (type == BackupPolicyType.Base)
                {
                    basicData.IsInherited = false;
                }
                else
                {
                    // Example: an agent has its own link and sits in group 7, whose parent list is
                    // [5]. It gets IsInherited true when the policy is also linked to 5 or 7.
                    List<long> parentGroups = Group.GetParentGroupIdsList(context, groupId.Value);
                    if (type == BackupPolicyType.Agent)
                    {
                        parentGroups.Add(groupId.Value);
                    }

                    basicData.IsInherited = context.group_policies.Any(g => g.PolicyId == policyId && parentGroups.Contains(g.GroupId));
                }
            }
            
            return basicData;
        }

        /// <summary>
        /// Resolves the custom selection from the agent link, the group chain and the base policy,
        /// in that order. A link that exists but has no custom selection does not stop the walk, so
        /// a parent's or the base value shows through.
        /// </summary>
        private custom_selection GetBackupPolicyCustomSelection(long policyId, long? groupId, long? agentId, BackupPolicyType type)
        {
            custom_selection customSelection = null;
            if (type == BackupPolicyType.Agent)
            {
                agent_policies agentPolicy = context.agent_policies.SingleOrDefault(x => x.PolicyId == policyId && x.AgentId == agentId.Value);
                
                if (agentPolicy != null)
                {
                    customSelection = agentPolicy.CustomSelection;
                }
            }

            if (type == BackupPolicyType.Group || type == BackupPolicyType.Agent)
            {
                if (customSelection == null)
                {
                    // search in current group or parent groups until a policy with the policyId is found
                    do
                    {
                        group_policies groupPolicy = context.group_policies.SingleOrDefault(x => x.PolicyId == policyId && x.GroupId == groupId);
                        if (groupPolicy != null)
                        {
                            customSelection = groupPolicy.CustomSelection;
                        }
                        
                        if (customSelection == null)
                        {
                            group group = context.groups.SingleOrDefault(g => g.GroupId == groupId);
                            if (group != null)
                            {
                                groupId = group.ParentGroupId;
                            }
                        }
                    } while (groupId != null && customSelection == null);
                }
            }

            if ((type == BackupPolicyType.Base) || customSelection == null)
            {
                policy p = context.policies.SingleOrDefault(x => x.PolicyId == policyId);
                if (p != null)
                {
                    // Base policies hold their custom selection through a join collection.
                    // SingleOrDefault expects at most one entry and yields its custom_selection,
                    // or null when the collection is empty.
                    customSelection = p.policy_custom_selections.SingleOrDefault()?.custom_selection;
                }
            }

            return customSelection;
        }
       
        /// <summary>
        /// Resolves the explicit selections. An empty list at a level counts as none, so the search
        /// goes on upward and ends at the base policy. The result is never null, and all its
        /// entries come from one level.
        /// </summary>
        private List<BackupPolicySelection> GetBackupPolicySelections(long policyId, long? groupId, long? agentId, BackupPolicyType type)
        {
            List<BackupPolicySelection> selections = null;
            if (type == BackupPolicyType.Agent)
            {
                selections = BackupPolicySelection.ConvertToBackupPolicySelection(context.agent_policy_selections.Where(x => x.PolicyId == policyId && x.AgentId == agentId.Value)).ToList();
            }

            if (type == BackupPolicyType.Group || type == BackupPolicyType.Agent)
            {
                if (selections == null || selections.Count == 0)
                {
                    // search in current group or parent groups until a policy with the policyId is found
                    do
                    {
                        selections = BackupPolicySelection.ConvertToBackupPolicySelection(context.group_policy_selections.Where(x => x.PolicyId == policyId && x.GroupId == groupId.Value)).ToList();
                        if (selections.Count == 0)
                        {
                            groupId = context.groups.SingleOrDefault(g => g.GroupId == groupId).ParentGroupId;
                        }
                    } while (groupId != null && selections.Count == 0);
                }
            }

            if ((type == BackupPolicyType.Base) || selections == null || selections.Count == 0)
            {
                selections = BackupPolicySelection.ConvertToBackupPolicySelection(context.policy_selections.Where(x => x.PolicyId == policyId)).ToList();
            }

            return selections;
        }

        /// <summary>
        /// The device row is resolved in the same order: the agent's own row, then the nearest
        /// group up the chain, then the base policy. A null conversion result means the level has
        /// none.
        /// </summary>
        private BackupPolicyDevice GetBackupPolicyDevice(long policyId, long? groupId, long? agentId, BackupPolicyType type)
        {
            BackupPolicyDevice device = null;
            if (type == BackupPolicyType.Agent)
            {
                device = BackupPolicyDevice.ConvertToBackupPolicyDevice(context.agent_policy_device.SingleOrDefault(x => x.PolicyId == policyId && x.AgentId == agentId));
            }

            if (type == BackupPolicyType.Group || type == BackupPolicyType.Agent)
            {
                if (device == null)
                {
                    // search in current group or parent groups until a policy with the policyId is found
                    do
                    {
                        device = BackupPolicyDevice.ConvertToBackupPolicyDevice(context.group_policy_device.SingleOrDefault(x => x.PolicyId == policyId && x.GroupId == groupId));
                        if (device == null)
                        {
                            groupId = context.groups.SingleOrDefault(g => g.GroupId == groupId).ParentGroupId;
                        }
                    } while (groupId != null && device == null);
                }
            }

            if ((type == BackupPolicyType.Base) || device == null)
            {
                device = BackupPolicyDevice.ConvertToBackupPolicyDevice(context.policy_device.SingleOrDefault(x => x.PolicyId == policyId));
            }

            return device;
        }

        /// <summary>
        /// Settings are resolved like the device and returned with their stored password values,
        /// which the update methods later compare against the request.
        /// </summary>
        private BackupPolicySetting2 GetBackupPolicySettings(long policyId, long? groupId, long? agentId, BackupPolicyType type)
        {
            BackupPolicySetting2 settings = null;
            if (type == BackupPolicyType.Agent)
            {
                settings = BackupPolicySetting2.ConvertToBackupPolicySetting(context.agent_policy_settings.SingleOrDefault(x => x.PolicyId == policyId && x.AgentId == agentId));
            }

            if (type == BackupPolicyType.Group || type == BackupPolicyType.Agent)
            {
                if (settings == null)
                {
                    // search in current group or parent groups until a policy with the policyId is found
                    do
                    {
                        settings = BackupPolicySetting2.ConvertToBackupPolicySetting(context.group_policy_settings.SingleOrDefault(x => x.PolicyId == policyId && x.GroupId == groupId));
                        if (settings == null)
                        {
                            groupId = context.groups.SingleOrDefault(g => g.GroupId == groupId).ParentGroupId;
                        }
                    } while (groupId != null && settings == null);
                }
            }

            if ((type == BackupPolicyType.Base) || settings == null)
            {
                settings = BackupPolicySetting2.ConvertToBackupPolicySetting(context.policy_settings.SingleOrDefault(x => x.PolicyId == policyId));
            }

            return settings;
        }

        /// <summary>
        /// The schedule is resolved in the same agent, group chain, base order.
        /// </summary>
        private BackupPolicySchedule GetBackupPolicySchedule(long policyId, long? groupId, long? agentId, BackupPolicyType type)
        {
            BackupPolicySchedule schedule = null;
            if (type == BackupPolicyType.Agent)
            {
                schedule = BackupPolicySchedule.ConvertToBackupPolicySchedule(context.agent_policy_schedule.SingleOrDefault(x => x.PolicyId == policyId && x.AgentId == agentId));
            }

            if (type == BackupPolicyType.Group || type == BackupPolicyType.Agent)
            {
                if (schedule == null)
                {
                    // search in current group or parent groups until a policy with the policyId is found
                    do
                    {
                        schedule = BackupPolicySchedule.ConvertToBackupPolicySchedule(context.group_policy_schedule.SingleOrDefault(x => x.PolicyId == policyId && x.GroupId == groupId));
                        if (schedule == null)
                        {
                            groupId = context.groups.SingleOrDefault(g => g.GroupId == groupId).ParentGroupId;
                        }
                    } while (groupId != null && schedule == null);
                }
            }

            if ((type == BackupPolicyType.Base) || schedule == null)
            {
                schedule = BackupPolicySchedule.ConvertToBackupPolicySchedule(context.policy_schedule.SingleOrDefault(x => x.PolicyId == policyId));
            }

            return schedule;
        }

        /// <summary>
        /// Clears one group's override of the policy but keeps its link: the custom selection is
        /// unset, the device, schedule, settings and selection rows are removed, and LastModified
        /// is stamped. Unlike the public overload it does not touch subgroups or agents, and it
        /// only stages the changes.
        /// </summary>
        private void ResetBackupPolicyForGroup(long policyId, long groupId)
        {
            var groupPolicy = context.group_policies.SingleOrDefault(p => p.PolicyId == policyId && p.GroupId == groupId);
            if (groupPolicy != null)
            {
                groupPolicy.LastModified = DateTime.UtcNow;
                groupPolicy.CustomSelection = null;

                if (groupPolicy.group_policy_device != null)
                {
                    context.group_policy_device.Remove(groupPolicy.group_policy_device);
                }

                if (groupPolicy.group_policy_schedule != null)
                {
                    context.group_policy_schedule.Remove(groupPolicy.group_policy_schedule);
                }

                if (groupPolicy.group_policy_settings != null)
                {
                    context.group_policy_settings.Remove(groupPolicy.group_policy_settings);
                }

                if (groupPolicy.group_policy_selections != null)
                {
                    groupPolicy.group_policy_selections.ToList().ForEach(x => context.group_policy_selections.Remove(x));
                }
            }
        }

        /// <summary>
        /// Stages changes to a base policy and reports whether there were any. Returns false when
        /// the policy does not exist, or when the request equals the view GetBackupPolicy builds
        /// with type Base. Otherwise it stamps LastModified and writes each differing part onto the
        /// base rows.
        /// </summary>
        private bool CheckBackupPolicyChanged(long policyId, BackupPolicy2 updatedBackupPolicy)
        {
            var policy = context.policies.SingleOrDefault(p => p.PolicyId == policyId);
            if (policy == null)
            {
                return false;
            }
            BackupPolicy2 currentBackupPolicy = GetBackupPolicy(policyId, null, null, BackupPolicyType.Base, BackupPolicyCategory.All);

            if (updatedBackupPolicy.Equals(currentBackupPolicy))
            {
                return false;
            }

            policy.LastModified = DateTime.UtcNow;

            // Name and description are copied only when basic data differs; no other basic-data
            // field is written here.
            if (!updatedBackupPolicy.BasicData.Equals(currentBackupPolicy.BasicData))
            {
                policy.PolicyName = updatedBackupPolicy.BasicData.PolicyName;
                policy.Description = updatedBackupPolicy.BasicData.PolicyDescription;
            }

            if (updatedBackupPolicy.CustomSelection != currentBackupPolicy.CustomSelection)
            {
                policy.policy_custom_selections.Clear();

                if (updatedBackupPolicy.CustomSelection != null)
                {
                    policy.policy_custom_selections.Add(new policy_custom_selection { custom_selection = context.custom_selection.SingleOrDefault(c => c.CustomSelectionId == updatedBackupPolicy.CustomSelection.CustomSelectionId) });
                }
            }

            // Selections are replaced wholesale, as at agent and group level.
            if (currentBackupPolicy.Selections != null)
            {
                policy.policy_selections.ToList().ForEach(x => context.policy_selections.Remove(x));
            }

            if (updatedBackupPolicy.Selections != null)
            {
                foreach (BackupPolicySelection selection in updatedBackupPolicy.Selections)
                {
                    policy_selections selectionToAdd = selection.ConvertToPolicySelections();
                    selectionToAdd.policy = policy;
                    context.policy_selections.Add(selectionToAdd);
                }
            }

            // Device, settings and schedule are changed in place on the existing base rows through
            // ApplyChanges; no rows are created here.
            if (!updatedBackupPolicy.Device.Equals(currentBackupPolicy.Device))
            {
                updatedBackupPolicy.Device.ApplyChanges(policy.policy_device);
            }

            if (!updatedBackupPolicy.Settings.Equals(currentBackupPolicy.Settings))
            {
                updatedBackupPolicy.Settings.ApplyChanges(policy.policy_settings);
            }

            if (!updatedBackupPolicy.Schedule.Equals(currentBackupPolicy.Schedule))
            {
                updatedBackupPolicy.Schedule.ApplyChanges(policy.policy_schedule);
            }

            return true;
        }

        /// <summary>
        /// Stages a group-level override and returns true, unless the request equals the view the
        /// group resolves now, which may come from the group, its parents or the base policy. A
        /// link row is added when the group has none. Each differing part is then created on, or
        /// applied to, that group's own rows.
        /// </summary>
        private bool CheckGroupBackupPolicyChanged(long policyId, long groupId, BackupPolicy2 updatedBackupPolicy)
        {
                       
            BackupPolicy2 currentBackupPolicy = GetBackupPolicy(policyId, groupId, null, BackupPolicyType.Group, BackupPolicyCategory.All);

            if (updatedBackupPolicy.Equals(currentBackupPolicy))
            {
                return false;
            }

            group_policies groupPolicy = context.group_policies.SingleOrDefault(p => p.PolicyId == policyId && p.GroupId == groupId);
            DateTime now = DateTime.UtcNow;
            if (groupPolicy == null)
            {
                groupPolicy = new group_policies
                {
                    PolicyId = updatedBackupPolicy.BasicData.PolicyId,
                    GroupId = groupId,
                    CreationDate = now,
                    policy = context.policies.SingleOrDefault(p => p.PolicyId == policyId)
                };

                context.group_policies.Add(groupPolicy);
            }

            groupPolicy.LastModified = now;
            
            if (updatedBackupPolicy.CustomSelection != currentBackupPolicy.CustomSelection)
            {
                if (updatedBackupPolicy.CustomSelection != null)
                {
                    groupPolicy.CustomSelection = context.custom_selection.SingleOrDefault(c => c.CustomSelectionId == updatedBackupPolicy.CustomSelection.CustomSelectionId);
                }
                else
                {
                    groupPolicy.CustomSelection = null;
                }
            }

            // The resolved Selections list is non-null whenever selections are loaded, so the
            // group's stored selections are dropped and replaced by the request's.
            if (currentBackupPolicy.Selections != null)
            {
                groupPolicy.group_policy_selections.ToList().ForEach(x => context.group_policy_selections.Remove(x));
            }

            if (updatedBackupPolicy.Selections != null)
            {
                foreach (BackupPolicySelection selection in updatedBackupPolicy.Selections)
                {
                    group_policy_selections selectionToAdd = selection.ConvertToGroupPolicySelections(groupId);
                    selectionToAdd.group_policies = groupPolicy;
                    context.group_policy_selections.Add(selectionToAdd);
                }
            }

            if (!updatedBackupPolicy.Device.Equals(currentBackupPolicy.Device))
            {
                if (groupPolicy.group_policy_device == null)
                {
                    var deviceToAdd = updatedBackupPolicy.Device.ConvertToGroupPolicyDevice(groupId);
                    deviceToAdd.group_policies = groupPolicy;
                    context.group_policy_device.Add(deviceToAdd);
                }
                else
                {
                    updatedBackupPolicy.Device.ApplyChanges(groupPolicy.group_policy_device);
                }
            }

            if (!updatedBackupPolicy.Settings.Equals(currentBackupPolicy.Settings))
            {
                if (groupPolicy.group_policy_settings == null)
                {
                    // On a new group settings row, stored secrets sent back unchanged are kept, as
                    // for agents, but empty passwords get no fallback here.
                    var settingsToAdd = updatedBackupPolicy.Settings.ConvertToGroupPolicySettings(groupId);
                    // A password or the secret key sent back as it was read is the stored value, already
                    // encrypted, and is kept as it is.
                    settingsToAdd.RunAsPassword = !string.IsNullOrEmpty(currentBackupPolicy.Settings.RunAsPassword) && updatedBackupPolicy.Settings.RunAsPassword == currentBackupPolicy.Settings.RunAsPassword ? currentBackupPolicy.Settings.RunAsPassword : settingsToAdd.RunAsPassword;
                    settingsToAdd.EmailSMTPPassword = !string.IsNullOrEmpty(currentBackupPolicy.Settings.EmailSMTPPassword) && updatedBackupPolicy.Settings.EmailSMTPPassword == currentBackupPolicy.Settings.EmailSMTPPassword ? currentBackupPolicy.Settings.EmailSMTPPassword : settingsToAdd.EmailSMTPPassword;
                    settingsToAdd.NetworkCredentialsPassword = !string.IsNullOrEmpty(currentBackupPolicy.Settings.NetworkCredentialsPassword) && updatedBackupPolicy.Settings.NetworkCredentialsPassword == currentBackupPolicy.Settings.NetworkCredentialsPassword ? currentBackupPolicy.Settings.NetworkCredentialsPassword : settingsToAdd.NetworkCredentialsPassword;
                    settingsToAdd.SecretKey = !string.IsNullOrEmpty(currentBackupPolicy.Settings.SecretKey) && updatedBackupPolicy.Settings.SecretKey == currentBackupPolicy.Settings.SecretKey ? currentBackupPolicy.Settings.SecretKey : settingsToAdd.SecretKey;
                    settingsToAdd.group_policies = groupPolicy;
                    context.group_policy_settings.Add(settingsToAdd);
                }
                else
                {
                    updatedBackupPolicy.Settings.ApplyChanges(groupPolicy.group_policy_settings);
                }
            }

            if (!updatedBackupPolicy.Schedule.Equals(currentBackupPolicy.Schedule))
            {
                if (groupPolicy.group_policy_schedule == null)
                {
                    var scheduleToAdd = updatedBackupPolicy.Schedule.ConvertToGroupPolicySchedule(groupId);
                    scheduleToAdd.group_policies = groupPolicy;
                    context.group_policy_schedule.Add(scheduleToAdd);
                }
                else
                {
                    updatedBackupPolicy.Schedule.ApplyChanges(groupPolicy.group_policy_schedule);
                }
            }

            return true;
        }

        /// <summary>
        /// Stamps the group link's LastModified if the link exists; nothing is saved.
        /// </summary>
        private void UpdateGroupBackupPolicyLastModified(long policyId, long groupId, DateTime dateModified)
        {
            group_policies groupPolicy = context.group_policies.SingleOrDefault(p => p.PolicyId == policyId && p.GroupId == groupId);
            if (groupPolicy != null)
            {
                groupPolicy.LastModified = dateModified;
            }
        }

        /// <summary>
        /// Stamps the agent link's LastModified if the link exists; nothing is saved.
        /// </summary>
        private void UpdateAgentBackupPolicyLastModified(long policyId, long agentId, DateTime dateModified)
        {
            agent_policies agentPolicy = context.agent_policies.SingleOrDefault(p => p.PolicyId == policyId && p.AgentId == agentId);
            if (agentPolicy != null)
            {
                agentPolicy.LastModified = dateModified;
            }
        }

        /// <summary>
        /// Stamps LastModified on the links of every agent in the group's subtree and of every
        /// subgroup. The group's own link is skipped; in UpdateBackupPolicyForGroup,
        /// CheckGroupBackupPolicyChanged has already stamped it.
        /// </summary>
        private void UpdateBackupPolicyLastModifiedToChildren(long policyId, long groupId, DateTime dateModified)
        {
            List<long> groupIds = Group.GetSubGroupIdsList(context, groupId);
            groupIds.Add(groupId);
            foreach (long gId in groupIds)
            {
                foreach (long agentId in context.agents.Where(a => a.GroupId == gId).Select(a => a.AgentId).ToList())
                {
                    UpdateAgentBackupPolicyLastModified(policyId, agentId, dateModified);
                }

                if (gId != groupId)
                {
                    UpdateGroupBackupPolicyLastModified(policyId, gId, dateModified);
                }
            }
        }
    }
}
