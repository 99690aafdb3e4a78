/*
 * Serves the management server's WCF operations. Many of them first check a role on the current
 * thread principal through Demand, and each runs its work through Invoke, which turns a
 * SecurityException into a PermissionFault. Database work opens a short-lived
 * ManagementServerDatabase per call with the configured command timeout and builds repositories on
 * it through CreateUserRepository and CreatePolicyRepository; other work is passed to
 * ManagementServiceHelper. Operations aimed at a remote agent go through InvokeOnAgent, which
 * checks access, fetches the agent's callback channel and calls it inside the helper's timeout
 * handling. Backup policy changes are followed by BroadcastPolicyChanged for the affected agent
 * ids, and a static subscriber table shared by all instances receives licence updates.
 */
namespace ManagementServer.Service.Library
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Security;
    using System.Security.Permissions;
    using System.ServiceModel;
    using System.Threading;
    using AutoMapper;
    using EntLib5Logging;
    using LicenseServer.Client;
    using ManagementServer.Common;
    using ManagementServer.Database.Model;
    using ManagementServer.Service.BLL;
    using ManagementServer.Service.BLL.EqualityComparers;
    using ManagementServer.Service.BLL.Jobs;
    using ManagementServer.Service.BLL.Jobs.Log;
    using ManagementServer.Service.BLL.Jobs.Virtualization;
    using ManagementServer.Service.BLL.Models.CloudStorageAccounts;
    using ManagementServer.Service.BLL.Repository;
    using ManagementServer.Service.Library.Configuration;
    using Microsoft.Extensions.Logging;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
    using Agent = ManagementServer.Service.BLL.Agent;
    using AmazonS3CompatibleCloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;
    using Group = ManagementServer.Service.BLL.Group;
    using JobHistory = ManagementServer.Service.BLL.JobHistory;

    /// <summary>
    /// The management API (web server, administration tools). Each client holds a session; the
    /// clients that subscribed are told when the licence changes. Operations run as the user the
    /// CultureInfoInspector set from the request's credentials; a refused permission reaches the
    /// client as a PermissionFault.
    /// </summary>
    [ExceptionShielding(ExceptionShieldingPolicyName)]
    public class ManagementService : IManagementService
    {
        /// <summary>
        /// Names the Enterprise Library policy applied by the ExceptionShielding attribute on this
        /// class. It must be a constant because an attribute argument has to be known at compile
        /// time, and it is internal so code in this assembly can refer to the same policy name.
        /// </summary>
        internal const string ExceptionShieldingPolicyName = "WCF Exception Shielding";

        /// <summary>
        /// Callback channels of clients that called Subscribe, keyed by channel, with the
        /// subscribing user's name as the value (null when the thread principal has no identity
        /// name). Being static, it is shared by every service instance and by the static licence
        /// handler. Entries leave through Unsubscribe, through the channel's Closed or Faulted
        /// events, or when pushing a licence update to them throws.
        /// </summary>
        private static readonly ConcurrentDictionary<IManagementServiceCallback, string> Subscribers = new ConcurrentDictionary<IManagementServiceCallback, string>();

        /// <summary>
        /// Label that appears only in the subscription log line; the public constructor sets it to
        /// "Management Service".
        /// </summary>
        private readonly string name;
        private readonly ExceptionManager exceptionManager;
        private readonly IMapper mappingEngine;
        private readonly LogReader logReader;
        private readonly ManagementServiceHelper managementServiceHelper;
        private readonly DeviceComparer deviceComparer;
        private readonly ILoggerFactory loggerFactory;
        /// <summary>
        /// Read once from DatabaseSettings at construction and handed to every
        /// ManagementServerDatabase this class opens; a null value is passed on unchanged.
        /// </summary>
        private readonly int? databaseCommandTimeoutInSeconds;

        /// <summary>
        /// A static constructor runs once per application domain, before the type is first used, so
        /// the licence handler is attached exactly once however many service instances the host
        /// creates.
        /// </summary>
        static ManagementService()
        {
            // The handler is static because the subscriber table it walks is static as well; no
            // instance is needed to deliver a licence update.
            ManagementServerLicenseActivation.ActivateCompleted += OnManagementServerLicenseActivationCompleted;
        }

        /// <summary>
        /// Fixes the label to "Management Service" and forwards every dependency unchanged to the
        /// protected constructor.
        /// </summary>
        public ManagementService(
            DatabaseSettings databaseSettings,
            ExceptionManager exceptionManager,
            IMapper mappingEngine,
            LogReader logReader,
            ManagementServiceHelper managementServiceHelper,
            DeviceComparer deviceComparer,
            ILoggerFactory loggerFactory) : this("Management Service", databaseSettings, exceptionManager, mappingEngine, logReader, managementServiceHelper, deviceComparer, loggerFactory)
        {
        }

        /// <summary>
        /// Lets a derived service supply its own label for the log line. Only the command timeout
        /// is taken from databaseSettings; the settings object itself is not kept.
        /// </summary>
        protected ManagementService(
            string name,
            DatabaseSettings databaseSettings,
            ExceptionManager exceptionManager,
            IMapper mappingEngine,
            LogReader logReader,
            ManagementServiceHelper managementServiceHelper,
            DeviceComparer deviceComparer,
            ILoggerFactory loggerFactory)
        {
            this.name = name;
            this.exceptionManager = exceptionManager;
            this.mappingEngine = mappingEngine;
            this.logReader = logReader;
            this.managementServiceHelper = managementServiceHelper;
            this.deviceComparer = deviceComparer;
            this.loggerFactory = loggerFactory;
            this.databaseCommandTimeoutInSeconds = databaseSettings.CommandTimeoutInSeconds;
        }

        #region Subscribe/Unsubscribe Methods

        public void Subscribe()
        {
            this.Invoke(() =>
            {
                // Takes the duplex callback channel of the client making this request; that same
                // object is the key that Unsubscribe and the event handlers later remove.
                var callback = OperationContext.Current.GetCallbackChannel<IManagementServiceCallback>();
                // The null-conditional chain yields null instead of throwing when no principal or
                // identity is set, so an anonymous subscriber is stored with a null name.
                var userName = Thread.CurrentPrincipal?.Identity?.Name;
                // Indexer assignment adds or overwrites, so a second Subscribe on the same channel
                // replaces the stored user name instead of failing.
                Subscribers[callback] = userName;
                // The handlers drop the entry when the client's channel closes or faults, so a
                // client that disconnects leaves the table without calling Unsubscribe.
                var channel = (ICommunicationObject)callback;
                channel.Closed += (sender, e) => Subscribers.TryRemove(callback, out _);
                channel.Faulted += (sender, e) => Subscribers.TryRemove(callback, out _);
                Log.Info($"{this.name}: {userName} subscribed.");
            });
        }

        public void Unsubscribe()
        {
            this.Invoke(() =>
            {
                // TryRemove ignores a channel that is not in the table, so calling Unsubscribe
                // without a prior Subscribe, or twice in a row, completes without error.
                Subscribers.TryRemove(OperationContext.Current.GetCallbackChannel<IManagementServiceCallback>(), out _);
            });
        }

        #endregion Subscribe/Unsubscribe Methods

        public List<Agent> GetAllAgents()
        {
            // No role is demanded here; the list is whatever the helper returns.
            return this.Invoke(() => this.managementServiceHelper.GetAllAgents());
        }

        public List<Agent> GetConnectedAgents()
        {
            // Filters the helper's full agent list in memory on each agent's IsConnected flag, so
            // an empty list means none of the returned agents is marked connected.
            return this.Invoke(() => this.managementServiceHelper.GetAllAgents().Where(a => a.IsConnected).ToList());
        }

        public Agent GetAgentById(long agentId)
        {
            // Demand runs before Invoke and outside its try block, and it turns a missing role
            // into a PermissionFault itself, so the helper is never reached for a caller without
            // the role. The same pattern repeats in the operations below.
            Demand("ViewAgentsAndGroups");
            return this.Invoke(() => this.managementServiceHelper.GetAgentById(agentId));
        }

        public List<JobHistory> GetAllAgentsLastJobHistory()
        {
            Demand("ViewJobHistory");
            return this.Invoke(() =>
            {
                // Each call opens its own context with the configured command timeout and disposes
                // it when the using block ends.
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // No product update cache factory is supplied; in this method the settings
                    // repository is built only because JobHistoryRepository takes one.
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.logReader);
                    // Holders of the AccessAllGroups role get the unfiltered result. Everyone else
                    // gets it restricted to the agent ids that the user repository lists as
                    // accessible for the current identity name; for example, a user whose
                    // accessible list holds agents 4 and 9 receives entries for those two agents
                    // only.
                    if (Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
                    {
                        return jobHistoryRepository.GetAllAgentsLastJobHistory();
                    }

                    return jobHistoryRepository.GetAllAgentsLastJobHistory(this.CreateUserRepository(context).GetAccessibleAgentIdList(Thread.CurrentPrincipal.Identity.Name));
                }
            });
        }

        public void DeleteAgentById(long agentId)
        {
            Demand("EditAgents");
            this.Invoke(() => this.managementServiceHelper.DeleteAgentById(agentId));
        }

        public void UpdateAgent(Agent agentToUpdate)
        {
            Demand("EditAgents");
            this.Invoke(() => this.managementServiceHelper.UpdateAgent(agentToUpdate));
        }

        /// <summary>
        /// No role is demanded, since the call runs before the caller's credentials are confirmed.
        /// ToList runs the helper's sequence inside Invoke, so any deferred work in it happens
        /// before the result is returned.
        /// </summary>
        public List<string> AuthenticateUser(string userName, string password)
        {
            return this.Invoke(() => this.managementServiceHelper.AuthenticateUser(userName, password).ToList());
        }

        public User AddUser(User userToAdd, string encryptedPassword, string passwordHint)
        {
            // No role is demanded here; the password arrives already encrypted and is passed
            // through with the hint.
            return this.Invoke(() => this.managementServiceHelper.AddUser(userToAdd, encryptedPassword, passwordHint));
        }

        public List<User> GetAllUsers()
        {
            Demand("ViewUsers");
            return this.Invoke(() => this.managementServiceHelper.GetAllUsers());
        }

        public User GetUserById(long userId)
        {
            Demand("ViewUsers");
            return this.Invoke(() => this.managementServiceHelper.GetUserById(userId));
        }

        public User GetUser(string userName)
        {
            // Looks a user up by name with no role demanded, unlike GetUserById, which requires
            // ViewUsers.
            return this.Invoke(() => this.managementServiceHelper.GetUser(userName));
        }

        public void UpdateUser(User userToUpdate)
        {
            // No role is demanded here, and the update is left entirely to the helper.
            this.Invoke(() => this.managementServiceHelper.UpdateUser(userToUpdate));
        }

        public void DeleteUser(long userId)
        {
            Demand("DeleteUsers");
            this.Invoke(() => this.managementServiceHelper.DeleteUser(userId));
        }

        public bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string passwordHint)
        {
            return this.Invoke(() => this.managementServiceHelper.ChangeUserPassword(userName, oldPassword, newPassword, passwordHint));
        }

        public string GetUserPasswordHint(string userName)
        {
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // The hint is read through a user repository built on this call's context; no
                    // role is demanded, so the hint can be fetched before login.
                    return this.CreateUserRepository(context).GetUserPasswordHint(userName);
                }
            });
        }

        public Group AddGroup(Group groupToAdd)
        {
            Demand("EditAgents");
            return this.Invoke(() => this.managementServiceHelper.AddGroup(groupToAdd));
        }

        public Group UpdateGroup(Group groupToUpdate)
        {
            Demand("EditAgents");
            return this.Invoke(() => this.managementServiceHelper.UpdateGroup(groupToUpdate));
        }

        public void DeleteGroup(long groupId)
        {
            Demand("EditAgents");
            this.Invoke(() => this.managementServiceHelper.DeleteGroup(groupId));
        }

        public List<Group> GetAllGroups(GroupAccessType groupsAccessType)
        {
            // The access type argument is forwarded unchanged and no role is demanded.
            return this.Invoke(() => this.managementServiceHelper.GetAllGroups(groupsAccessType));
        }

        public Group GetGroupById(long groupId)
        {
            Demand("ViewAgentsAndGroups");
            return this.Invoke(() => this.managementServiceHelper.GetGroupById(groupId));
        }

        public List<User> GetAllUsersForGroup(long groupId)
        {
            return this.Invoke(() => this.managementServiceHelper.GetAllUsersForGroup(groupId));
        }

        #region Backup policies

        public void AddBackupPolicyToGroup(long policyId, long groupId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // The access check runs on the same context before the assignment, so a caller
                    // without access to the group is refused before any change is made.
                    this.managementServiceHelper.CheckGroupAccess(context, groupId);
                    if (this.CreatePolicyRepository(context).AddBackupPolicyToGroup(policyId, groupId))
                    {
                        // The broadcast happens only when the repository reports that the policy
                        // was added. It targets the agents that GetAgentsInGroupTree returns for
                        // the group.
                        this.managementServiceHelper.BroadcastPolicyChanged(Group.GetAgentsInGroupTree(context, groupId));
                    }
                }
            });
        }

        public void AddBackupPolicyToAgent(long policyId, long agentId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    // A positive count from the repository means rows changed; zero skips the
                    // broadcast, so the agent is told only when something changed.
                    if (this.CreatePolicyRepository(context).AddBackupPolicyToAgent(policyId, agentId) > 0)
                    {
                        this.managementServiceHelper.BroadcastPolicyChanged(new List<long> { agentId });
                    }
                }
            });
        }

        public void CreateBackupPolicy(BackupPolicy2 newBackupPolicy)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // Creates a policy not tied to a group or an agent: both of those arguments
                    // are null and the current identity name is passed on. No broadcast follows,
                    // because no agent is named.
                    this.CreatePolicyRepository(context).CreateBackupPolicy(newBackupPolicy, null, null, Thread.CurrentPrincipal.Identity.Name);
                }
            });
        }

        public List<BackupPolicyBasicData> GetBackupPolicies()
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // The repository receives the current identity name along with the request.
                    return this.CreatePolicyRepository(context).GetBackupPolicies(Thread.CurrentPrincipal.Identity.Name);
                }
            });
        }

        public BackupPolicy2 GetBackupPolicy(long policyId, BackupPolicyCategory categoriesToInclude)
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // BackupPolicyType.Base with null group and agent ids reads the policy itself.
                    // The group and agent variants below pass their id in the matching slot
                    // together with Group or Agent. categoriesToInclude is forwarded unchanged in
                    // each case.
                    return this.CreatePolicyRepository(context).GetBackupPolicy(policyId, null, null, BackupPolicyType.Base, categoriesToInclude);
                }
            });
        }

        public void DeleteBackupPolicy(long policyId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    var policyRepository = this.CreatePolicyRepository(context);
                    // Agent ids are read before the delete, while the assignments still exist, so
                    // the broadcast after a successful delete can reach the agents that held the
                    // policy.
                    var agentIds = policyRepository.GetAgentIdsWithBackupPolicy(policyId);
                    if (policyRepository.DeleteBackupPolicy(policyId) > 0)
                    {
                        // Sent only when the delete reports at least one affected row; deleting an
                        // unknown id therefore notifies nobody.
                        this.managementServiceHelper.BroadcastPolicyChanged(agentIds);
                    }
                }
            });
        }

        public List<BackupPolicyBasicData> GetBackupPoliciesForGroup(long groupId)
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // Access to the group is checked before the policy list is read, so an
                    // inaccessible group ends the call without returning data.
                    this.managementServiceHelper.CheckGroupAccess(context, groupId);
                    return this.CreatePolicyRepository(context).GetBackupPoliciesForGroup(groupId);
                }
            });
        }

        public BackupPolicy2 GetBackupPolicyForGroup(long policyId, long groupId, BackupPolicyCategory categoriesToInclude)
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckGroupAccess(context, groupId);
                    return this.CreatePolicyRepository(context).GetBackupPolicy(policyId, groupId, null, BackupPolicyType.Group, categoriesToInclude);
                }
            });
        }

        public BackupPolicy2 GetBackupPolicyForAgent(long policyId, long agentId, BackupPolicyCategory categoriesToInclude)
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // Access is checked against the agent's numeric id, the same id then passed in
                    // the agent slot of GetBackupPolicy.
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    return this.CreatePolicyRepository(context).GetBackupPolicy(policyId, null, agentId, BackupPolicyType.Agent, categoriesToInclude);
                }
            });
        }

        public void CreateBackupPolicyForGroup(BackupPolicy2 newBackupPolicy, long groupId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckGroupAccess(context, groupId);
                    this.CreatePolicyRepository(context).CreateBackupPolicy(newBackupPolicy, groupId, null, Thread.CurrentPrincipal.Identity.Name);
                    // Unlike the other group operations, this broadcast is unconditional: it
                    // follows the create whatever the repository did.
                    this.managementServiceHelper.BroadcastPolicyChanged(Group.GetAgentsInGroupTree(context, groupId));
                }
            });
        }

        public void UpdateBackupPolicyForGroup(long groupId, BackupPolicy2 policy, bool applyChangesToSubgroupsAndAgents)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckGroupAccess(context, groupId);
                    // applyChangesToSubgroupsAndAgents is forwarded to the repository, and the
                    // group's agents are notified whenever the repository returns true.
                    if (this.CreatePolicyRepository(context).UpdateBackupPolicyForGroup(groupId, policy, applyChangesToSubgroupsAndAgents))
                    {
                        this.managementServiceHelper.BroadcastPolicyChanged(Group.GetAgentsInGroupTree(context, groupId));
                    }
                }
            });
        }

        public void DeleteBackupPolicyForGroup(long policyId, long groupId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckGroupAccess(context, groupId);
                    // The broadcast runs only when the repository reports removed rows.
                    if (this.CreatePolicyRepository(context).DeleteBackupPolicyForGroup(policyId, groupId) > 0)
                    {
                        this.managementServiceHelper.BroadcastPolicyChanged(Group.GetAgentsInGroupTree(context, groupId));
                    }
                }
            });
        }

        public void CreateBackupPolicyForAgent(BackupPolicy2 newBackupPolicy, long agentId)
        {
            // Delegates so that both contract operations share one implementation; the role demand
            // lives in CreateBackupPolicyForAgent2, and the returned policy is discarded.
            this.CreateBackupPolicyForAgent2(newBackupPolicy, agentId);
        }

        public BackupPolicy2 CreateBackupPolicyForAgent2(BackupPolicy2 newBackupPolicy, long agentId)
        {
            Demand("EditBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    var policyRepository = this.CreatePolicyRepository(context);
                    // After creating and broadcasting, the policy is read back by its new PolicyId
                    // with BackupPolicyCategory.All. The caller therefore gets the stored
                    // agent-level form rather than the object it sent.
                    var createdPolicy = policyRepository.CreateBackupPolicy(newBackupPolicy, null, agentId, Thread.CurrentPrincipal.Identity.Name);
                    this.managementServiceHelper.BroadcastPolicyChanged(new List<long> { agentId });
                    return policyRepository.GetBackupPolicy(createdPolicy.PolicyId, null, agentId, BackupPolicyType.Agent, BackupPolicyCategory.All);
                }
            });
        }

        public void UpdateBackupPolicyForAgent(long agentId, BackupPolicy2 policy)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    // The agent is notified only when the repository returns true for the update.
                    if (this.CreatePolicyRepository(context).UpdateBackupPolicyForAgent(agentId, policy))
                    {
                        this.managementServiceHelper.BroadcastPolicyChanged(new List<long> { agentId });
                    }
                }
            });
        }

        public void DeleteBackupPolicyForAgent(long policyId, long agentId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    if (this.CreatePolicyRepository(context).DeleteBackupPolicyForAgent(policyId, agentId) > 0)
                    {
                        this.managementServiceHelper.BroadcastPolicyChanged(new List<long> { agentId });
                    }
                }
            });
        }

        public void UpdateBackupPolicy(BackupPolicy2 policy, bool applyChangesToGroupsAndAgents)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    var policyRepository = this.CreatePolicyRepository(context);
                    policyRepository.UpdateBackupPolicy(policy, applyChangesToGroupsAndAgents);
                    // The agents to notify are looked up after the update has run, and the
                    // broadcast is sent whether or not the repository changed anything.
                    this.managementServiceHelper.BroadcastPolicyChanged(policyRepository.GetAgentIdsWithBackupPolicy(policy.BasicData.PolicyId));
                }
            });
        }

        public void ResetBackupPolicyForGroup(long policyId, long groupId, bool resetSubgroupsAndAgents)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckGroupAccess(context, groupId);
                    // True gives the flags Group | Children; false gives Group alone.
                    var resetType = resetSubgroupsAndAgents ? BackupPolicyResetType.Group | BackupPolicyResetType.Children : BackupPolicyResetType.Group;
                    this.CreatePolicyRepository(context).ResetBackupPolicyForGroup(policyId, groupId, resetType);
                    // Unlike the other policy operations, the reset is saved here explicitly. The
                    // save comes before the broadcast, so the changes are stored by the time the
                    // agents are notified.
                    context.SaveChanges();
                    this.managementServiceHelper.BroadcastPolicyChanged(Group.GetAgentsInGroupTree(context, groupId));
                }
            });
        }

        public void ResetBackupPolicyForAgent(long policyId, long agentId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    this.CreatePolicyRepository(context).ResetBackupPolicyForAgent(policyId, agentId);
                    // Saved explicitly before the agent is notified, as in the group reset above.
                    context.SaveChanges();
                    this.managementServiceHelper.BroadcastPolicyChanged(new List<long> { agentId });
                }
            });
        }

        public bool BackupPolicyExists(string policyName)
        {
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // Answers by policy name with no role demanded; how names are compared is
                    // decided by the repository.
                    return this.CreatePolicyRepository(context).Exists(policyName);
                }
            });
        }

        #endregion Backup policies

        public List<AgentNote> GetAllAgentNotes(long agentId, bool includeNoteContent)
        {
            // No role is demanded for reading notes; the includeNoteContent flag is forwarded
            // unchanged.
            return this.Invoke(() => this.managementServiceHelper.GetAllAgentNotes(agentId, includeNoteContent));
        }

        public AgentNote GetAgentNote(long agentNoteId)
        {
            return this.Invoke(() => this.managementServiceHelper.GetAgentNote(agentNoteId));
        }

        public void CreateAgentNote(AgentNote noteToAdd)
        {
            Demand("EditAgents");
            // Creating an agent note requires EditAgents, while deleting one, below, demands no
            // role.
            this.Invoke(() => this.managementServiceHelper.CreateAgentNote(noteToAdd));
        }

        public void DeleteAgentNote(long agentNoteId)
        {
            this.Invoke(() => this.managementServiceHelper.DeleteAgentNote(agentNoteId));
        }

        public List<GroupNote> GetAllGroupNotes(long groupId, bool includeNoteContent)
        {
            return this.Invoke(() => this.managementServiceHelper.GetAllGroupNotes(groupId, includeNoteContent));
        }

        public GroupNote GetGroupNote(long groupNoteId)
        {
            return this.Invoke(() => this.managementServiceHelper.GetGroupNote(groupNoteId));
        }

        public void CreateGroupNote(GroupNote noteToAdd)
        {
            // Creating a group note demands no role, while deleting one requires EditAgents.
            this.Invoke(() => this.managementServiceHelper.CreateGroupNote(noteToAdd));
        }

        public void DeleteGroupNote(long groupNoteId)
        {
            Demand("EditAgents");
            this.Invoke(() => this.managementServiceHelper.DeleteGroupNote(groupNoteId));
        }

        public List<Role> GetAllRoles()
        {
            Demand("ViewRoles");
            return this.Invoke(() => this.managementServiceHelper.GetAllRoles());
        }

        public Role GetRole(long roleId)
        {
            Demand("ViewRoles");
            return this.Invoke(() => this.managementServiceHelper.GetRole(roleId));
        }

        public Role AddRole(Role newRole)
        {
            Demand("CreateRoles");
            return this.Invoke(() => this.managementServiceHelper.AddRole(newRole));
        }

        public void UpdateRole(Role roleToUpdate)
        {
            Demand("EditRoles");
            this.Invoke(() => this.managementServiceHelper.UpdateRole(roleToUpdate));
        }

        public void DeleteRole(long roleId)
        {
            Demand("DeleteRoles");
            this.Invoke(() => this.managementServiceHelper.DeleteRole(roleId));
        }

        #region Custom selections

        public List<custom_selection> GetCustomSelections(int customSelectionType)
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                // Every custom selection operation opens its context with the overload taking two
                // booleans and the timeout, unlike the rest of this class.
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // Filters on the numeric selection type and sorts by name inside the query; a
                    // type with no selections yields an empty list.
                    return context.custom_selection.Where(c => c.CustomSelectionType == customSelectionType).OrderBy(c => c.CustomSelectionName).ToList();
                }
            });
        }

        public custom_selection AddCustomSelection(custom_selection newCustomSelection)
        {
            Demand("EditBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    context.custom_selection.Add(newCustomSelection);
                    context.SaveChanges();
                    // Returns the same object that was passed in and saved, not a copy read back
                    // from the database.
                    return newCustomSelection;
                }
            });
        }

        public List<custom_selection_paths> GetCustomSelectionPaths(long customSelectionId)
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // The paths are read through the CustomSelection helper on this call's
                    // context.
                    return CustomSelection.GetCustomSelectionPaths(context, customSelectionId);
                }
            });
        }

        public custom_selection_paths AddCustomSelectionPath(long customSelectionId, custom_selection_paths path)
        {
            Demand("EditBackupJobs");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // The selection id argument overrides any CustomSelectionId the path carried,
                    // so the path is attached to the selection named in the call.
                    path.CustomSelectionId = customSelectionId;
                    context.custom_selection_paths.Add(path);
                    context.SaveChanges();
                    return path;
                }
            });
        }

        public void UpdateCustomSelection(custom_selection customSelectionToUpdate)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // Single throws InvalidOperationException when no selection has the id; that
                    // is not a SecurityException, so it passes through Invoke unchanged. Only the
                    // five fields copied below change; the id and any other columns keep their
                    // stored values.
                    var customSelection = context.custom_selection.Single(c => c.CustomSelectionId == customSelectionToUpdate.CustomSelectionId);
                    customSelection.CustomSelectionName = customSelectionToUpdate.CustomSelectionName;
                    customSelection.Description = customSelectionToUpdate.Description;
                    customSelection.IncludeMask = customSelectionToUpdate.IncludeMask;
                    customSelection.ExcludeMask = customSelectionToUpdate.ExcludeMask;
                    customSelection.CustomSelectionType = customSelectionToUpdate.CustomSelectionType;
                    context.SaveChanges();
                }
            });
        }

        public void UpdateCustomSelectionPath(custom_selection_paths path)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // Single throws when the path id is unknown. Only SelectionType and
                    // SelectionPath are copied, so the path stays under its current selection.
                    var customSelectionPath = context.custom_selection_paths.Single(p => p.CustomSelectionPathId == path.CustomSelectionPathId);
                    customSelectionPath.SelectionType = path.SelectionType;
                    customSelectionPath.SelectionPath = path.SelectionPath;
                    context.SaveChanges();
                }
            });
        }

        public void DeleteCustomSelection(long customSelectionId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // Paths are marked for removal first and the selection after, then one
                    // SaveChanges writes both. An id with no selection still has any matching
                    // paths removed and completes without error.
                    context.custom_selection_paths.Where(p => p.CustomSelectionId == customSelectionId).ToList().ForEach(p => context.custom_selection_paths.Remove(p));
                    var customSelection = context.custom_selection.SingleOrDefault(c => c.CustomSelectionId == customSelectionId);
                    if (customSelection != null)
                    {
                        context.custom_selection.Remove(customSelection);
                    }

                    context.SaveChanges();
                }
            });
        }

        public void DeleteCustomSelectionPath(long customSelectionPathId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // An unknown path id is ignored and no save is made.
                    var customSelectionPath = context.custom_selection_paths.SingleOrDefault(p => p.CustomSelectionPathId == customSelectionPathId);
                    if (customSelectionPath != null)
                    {
                        context.custom_selection_paths.Remove(customSelectionPath);
                        context.SaveChanges();
                    }
                }
            });
        }

        public void DeleteAllCustomSelectionPaths(long customSelectionId)
        {
            Demand("EditBackupJobs");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(false, false, this.databaseCommandTimeoutInSeconds))
                {
                    // Removes every path of the selection but keeps the selection itself; with no
                    // paths, the save has nothing to write.
                    context.custom_selection_paths.Where(p => p.CustomSelectionId == customSelectionId).ToList().ForEach(p => context.custom_selection_paths.Remove(p));
                    context.SaveChanges();
                }
            });
        }

        #endregion Custom selections

        #region Job histories

        public List<JobHistory> GetJobHistories(DateTime startDateUtc, DateTime endDateUtc)
        {
            // No role is demanded here; both bounds are forwarded as given.
            return this.Invoke(() => this.managementServiceHelper.GetJobHistories(startDateUtc, endDateUtc));
        }

        public void DeleteAgentJobHistory(long agentId, long jobId)
        {
            this.Invoke(() => this.managementServiceHelper.DeleteAgentJobHistory(agentId, jobId));
        }

        public List<JobHistory> GetAllActiveJobs()
        {
            Demand("ViewJobHistory");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                    var jobHistoryRepository = new JobHistoryRepository(context, applicationSettingsRepository, this.logReader);
                    // Uses the same role split as GetAllAgentsLastJobHistory: AccessAllGroups sees
                    // every agent's active jobs, anyone else only those of accessible agents.
                    if (Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
                    {
                        return jobHistoryRepository.GetAllActiveJobs();
                    }

                    return jobHistoryRepository.GetAllActiveJobs(this.CreateUserRepository(context).GetAccessibleAgentIdList(Thread.CurrentPrincipal.Identity.Name));
                }
            });
        }

        [Obsolete("Use GetBackupJobs2 and GetActiveRestoreJob instead and then delete this method.")]
        public JobHistory GetAgentActiveJob(long agentId)
        {
            Demand("ViewJobHistory");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // The access check uses the same context as the query that follows.
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                    // Returns the first active job found for the agent, or null when it has none.
                    return new JobHistoryRepository(context, applicationSettingsRepository, this.logReader).GetAllActiveJobs(new List<long> { agentId }).FirstOrDefault();
                }
            });
        }

        public List<JobHistory> GetAgentJobHistory(long agentId, DateTime startDateUtc, DateTime endDateUtc)
        {
            Demand("ViewJobHistory");
            return this.Invoke(() => this.managementServiceHelper.GetAgentJobHistory(agentId, startDateUtc, endDateUtc));
        }

        public JobLog GetAgentJobLog(long agentId, long jobId, LogFileType logFileType, bool includeExceptions)
        {
            // No role is demanded; the log file type and the exception flag are forwarded
            // unchanged.
            return this.Invoke(() => this.managementServiceHelper.GetAgentJobLog(agentId, jobId, logFileType, includeExceptions));
        }

        #endregion Job histories

        #region Agent callbacks

        public void SendMessage(Guid agentGuid, string message)
        {
            // Goes through InvokeOnAgent, so the caller's access to the agent is checked and the
            // call runs under the helper's timeout handling, although no role is demanded.
            this.InvokeOnAgent(agentGuid, clientCallback => clientCallback.HandleMessage(message));
        }

        public List<BackupSourceObject> GetBackupSourceObjects(Guid agentGuid, string path, int backupSourceObjectFlags)
        {
            // Forwarded to the helper rather than InvokeOnAgent; the flag value is passed through
            // uninterpreted.
            return this.Invoke(() => this.managementServiceHelper.GetBackupSourceObjects(agentGuid, path, backupSourceObjectFlags));
        }

        public List<BackupDestinationObject> GetBackupDestinationObjects(Guid agentGuid, string path, int backupDestinationObjectTypes)
        {
            return this.Invoke(() => this.managementServiceHelper.GetBackupDestinationObjects(agentGuid, path, backupDestinationObjectTypes));
        }

        public List<string> GetClientBackupPolicies(Guid agentGuid)
        {
            return this.Invoke(() => this.managementServiceHelper.GetClientBackupPolicies(agentGuid));
        }

        public void StartBackupPolicy(Guid agentGuid, string jobName)
        {
            Demand("StartBackupJobs");
            // The agent receives the job by name. StartBackupJob in the Jobs region sends a
            // numeric job id instead.
            this.InvokeOnAgent(agentGuid, clientCallback => clientCallback.HandleStartBackupJob(jobName));
        }

        public void StopJob(Guid agentGuid, long jobId)
        {
            Demand("StopJobs");
            this.InvokeOnAgent(agentGuid, clientCallback => clientCallback.StopJob(jobId));
        }

        public void ActivateClientBackupPolicy(Guid agentGuid, string backupPolicyName)
        {
            this.Invoke(() => this.managementServiceHelper.ActivateClientBackupPolicy(agentGuid, backupPolicyName));
        }

        public bool TestCredentials(Guid agentGuid, string domainName, string userName, string encryptedPassword)
        {
            // The password is passed to the agent as received, already encrypted, and the agent's
            // boolean answer is returned as it stands.
            return this.InvokeOnAgent(agentGuid, clientCallback => clientCallback.HandleTestCredentials(domainName, userName, encryptedPassword));
        }

        public bool TestEmailSettings(Guid agentGuid, BasePolicySettings settings)
        {
            // The settings are mapped to the agent's contract type before the agent is contacted,
            // so a mapping failure happens before any access check or agent call.
            var agentSettings = this.mappingEngine.Map<BasePolicySettings, AgentService.BasePolicySettings>(settings);
            return this.InvokeOnAgent(agentGuid, clientCallback => clientCallback.HandleTestEmailSettings(agentSettings));
        }

        public List<RestoreMedia> GetRestoreMediaList(Guid agentGuid, RestoreMedia restoreMedia)
        {
            return this.Invoke(() => this.managementServiceHelper.GetRestoreMediaList(agentGuid, restoreMedia));
        }

        public List<BackupSourceObject> GetRestoreObjects(Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey)
        {
            Demand("CreateRestoreJobs");
            // Requires CreateRestoreJobs, the same role as starting a restore, because browsing
            // restore content is part of that work; the secret key is forwarded unchanged.
            return this.Invoke(() => this.managementServiceHelper.GetRestoreObjects(agentGuid, media, sessionName, path, secretKey));
        }

        public bool RestartBackupService(Guid agentGuid)
        {
            Demand("EditAgents");
            // Requires EditAgents and returns the agent's answer.
            return this.InvokeOnAgent(agentGuid, clientCallback => clientCallback.HandleRestartBackupService());
        }

        public long StartRestoreJob(Guid agentGuid, RestoreJob restoreJob)
        {
            Demand("CreateRestoreJobs");
            // Mapped before InvokeOnAgent; the returned number is the one the agent reports for
            // the started restore.
            var agentRestoreJob = this.mappingEngine.Map<RestoreJob, AgentService.RestoreJob>(restoreJob);
            return this.InvokeOnAgent(agentGuid, clientCallback => clientCallback.StartRestoreJob(agentRestoreJob));
        }

        public List<AgentDevice> GetAgentDevices(Guid agentGuid, bool refreshDevicesFromAgent)
        {
            // The refresh flag is forwarded to the helper, which decides whether the agent is
            // asked.
            return this.Invoke(() => this.managementServiceHelper.GetAgentDevices(agentGuid, refreshDevicesFromAgent));
        }

        public AgentDevice AddAgentDevice(Guid agentGuid, AgentDevice newAgentDevice)
        {
            Demand("EditAgents");
            // The first lambda sends the mapped device to the agent, and the second stores it
            // through AddDevice with true as its second argument.
            return this.InvokeOnAgentDevice(agentGuid, newAgentDevice, (clientCallback, device) => clientCallback.HandleAddNewDevice(device),
                (agentDeviceRepository, device) => agentDeviceRepository.AddDevice(device, true));
        }

        public AgentDevice UpdateAgentDevice(Guid agentGuid, AgentDevice updatedDevice)
        {
            Demand("EditAgents");
            return this.InvokeOnAgentDevice(agentGuid, updatedDevice, (clientCallback, device) => clientCallback.HandleUpdateDevice(device),
                (agentDeviceRepository, device) => agentDeviceRepository.UpdateDevice(device));
        }

        public AgentDevice DeleteAgentDevice(Guid agentGuid, AgentDevice deviceToDelete)
        {
            Demand("EditAgents");
            return this.InvokeOnAgentDevice(agentGuid, deviceToDelete, (clientCallback, device) => clientCallback.HandleDeleteDevice(device),
                (agentDeviceRepository, device) =>
                {
                    // DeleteDevice is called for its effect, so the lambda hands back the device
                    // itself, which by then carries the status the agent reported.
                    agentDeviceRepository.DeleteDevice(device);
                    return device;
                });
        }

        public CheckCredentialResult CheckDeviceCredential(Guid agentGuid, AgentDevice device)
        {
            return this.Invoke(() => this.managementServiceHelper.CheckDeviceCredential(agentGuid, device));
        }

        public CallbackActionResult EmptyAgentXspDeviceTemporaryFolder(Guid agentGuid, AgentXspDevice xspDevice)
        {
            return this.Invoke(() => this.managementServiceHelper.EmptyAgentXspDeviceTemporaryFolder(agentGuid, xspDevice));
        }

        public ApplicationInformation UpdateBackupClientLicenseKey(Guid agentGuid, string licenseKey)
        {
            Demand("EditAgents");
            // The agent's reply is mapped inside the callback, so the mapped
            // ApplicationInformation is what InvokeOnAgent returns.
            return this.InvokeOnAgent(agentGuid, clientCallback =>
                this.mappingEngine.Map<AgentService.ApplicationInformation, ApplicationInformation>(clientCallback.HandleUpdateBackupClientLicense(licenseKey)));
        }

        public Guid AddHypervisor(Guid agentId, Hypervisor hypervisor, bool testConnection)
        {
            // Adding and deleting hypervisors go through the helper, and the testConnection flag
            // is forwarded unchanged.
            return this.Invoke(() => this.managementServiceHelper.AddHypervisor(agentId, hypervisor, testConnection));
        }

        public void DeleteHypervisor(Guid agentId, Guid hypervisorId)
        {
            this.Invoke(() => this.managementServiceHelper.DeleteHypervisor(agentId, hypervisorId));
        }

        public void UpdateHypervisor(Guid agentId, Hypervisor hypervisor)
        {
            // Mapped before the agent is contacted. Unlike AddHypervisor and DeleteHypervisor,
            // this update is sent straight to the agent callback.
            var agentHypervisor = this.mappingEngine.Map<Hypervisor, AgentService.Hypervisor>(hypervisor);
            this.InvokeOnAgent(agentId, clientCallback => clientCallback.UpdateHypervisor(agentHypervisor));
        }

        public List<Hypervisor> GetHypervisors(Guid agentId)
        {
            return this.Invoke(() => this.managementServiceHelper.GetHypervisors(agentId));
        }

        public List<VirtualObject> GetVirtualObjects(Guid agentId, Guid hypervisorId, VirtualObject parent, VirtualObjectTypes virtualObjectTypes)
        {
            return this.Invoke(() => this.managementServiceHelper.GetVirtualObjects(agentId, hypervisorId, parent, virtualObjectTypes));
        }

        #endregion Agent callbacks

        #region Jobs

        /// <summary>
        /// The agent's managed jobs are the backup policies assigned to it (as the agent sees them);
        /// the jobs the agent holds under other names are unmanaged.
        /// </summary>
        public List<Job> GetJobs(Guid agentId, bool includeUnmanagedJobsIfOnline)
        {
            Demand("ViewBackupJobs");
            return this.Invoke(() =>
            {
                List<Job> jobs;
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    this.managementServiceHelper.CheckAgentAccess(context, agentId);
                    var agentRepository = new AgentRepository(context, this.mappingEngine);
                    // The contract addresses the agent by Guid, but the policy repository works
                    // with the numeric agent id, which is looked up here.
                    long agentNumber = agentRepository.GetAgentId(agentId);
                    var policyRepository = this.CreatePolicyRepository(context);
                    // Each assigned policy is loaded in full at agent level, one repository read
                    // per policy, and cast to Job. The managed part of the list therefore holds
                    // one entry per assigned policy.
                    jobs = policyRepository.GetBackupPoliciesForAgent(agentNumber)
                        .Select(p => (Job)policyRepository.GetBackupPolicy(p.PolicyId, null, agentNumber, BackupPolicyType.Agent, BackupPolicyCategory.All))
                        .ToList();
                }

                // Reached after the database block has ended. A null callback means the agent is
                // not online, and the result then holds only the managed jobs.
                var clientCallback = this.managementServiceHelper.GetClientCallBack(agentId, false);
                if (includeUnmanagedJobsIfOnline && clientCallback != null)
                {
                    // The cast to BackupPolicy relies on every managed entry having come from
                    // GetBackupPolicy above.
                    var managedJobNames = jobs.Select(j => ((BackupPolicy)j).BasicData.PolicyName).ToList();
                    // This second agent call repeats the access check and opens its own context
                    // through InvokeOnAgent.
                    var agentJobs = this.InvokeOnAgent(agentId, callback => this.mappingEngine.Map<List<AgentService.Job>, List<Job>>(callback.GetJobs()));
                    // An agent job is skipped when its Name equals a managed policy name, compared
                    // case-sensitively by List.Contains. For example, policies Daily and Weekly
                    // plus agent jobs Daily and Docs give Daily, Weekly, then Docs.
                    jobs.AddRange(agentJobs.Where(j => !managedJobNames.Contains(j.Name)));
                }

                return jobs;
            });
        }

        /// <summary>
        /// A job uses the device when its backup destination names it: a policy's media name, or
        /// the destination path of the agent's own jobs.
        /// </summary>
        public bool IsDeviceInUse(Guid agentId, bool includeUnmanagedJobsIfOnline, string deviceName, int deviceType)
        {
            // GetJobs demands ViewBackupJobs itself, so this call is refused for a caller without
            // that role. Only BackupPolicy entries that have a Device are tested, with MediaName
            // matched against deviceName ignoring case, so NAS1 matches nas1.
            return this.Invoke(() => this.GetJobs(agentId, includeUnmanagedJobsIfOnline).OfType<BackupPolicy>()
                .Any(p => p.Device != null && string.Equals(p.Device.MediaName, deviceName, StringComparison.OrdinalIgnoreCase)));
        }

        public RestoreJob GetActiveRestoreJob(Guid agentId)
        {
            // The agent's restore job is mapped inside the callback before being returned.
            return this.InvokeOnAgent(agentId, clientCallback => this.mappingEngine.Map<AgentService.RestoreJob, RestoreJob>(clientCallback.GetActiveRestoreJob()));
        }

        public long AddJob(Guid agentId, Job job)
        {
            Demand("EditBackupJobs");
            var agentJob = this.mappingEngine.Map<Job, AgentService.Job>(job);
            // The job is mapped before the agent is contacted, and the returned number is the job
            // id the agent reports.
            return this.InvokeOnAgent(agentId, clientCallback => clientCallback.AddJob(agentJob));
        }

        public Job GetJob(Guid agentId, long jobId)
        {
            Demand("ViewBackupJobs");
            return this.InvokeOnAgent(agentId, clientCallback => this.mappingEngine.Map<AgentService.Job, Job>(clientCallback.GetJob(jobId)));
        }

        public RunningJob GetRunningJob(Guid agentId, long jobId)
        {
            Demand("ViewBackupJobs");
            // Returns the agent's running-job object as sent, without mapping.
            return this.InvokeOnAgent(agentId, clientCallback => clientCallback.GetRunningJob(jobId));
        }

        public void UpdateJob(Guid agentId, Job job)
        {
            Demand("EditBackupJobs");
            var agentJob = this.mappingEngine.Map<Job, AgentService.Job>(job);
            this.InvokeOnAgent(agentId, clientCallback => clientCallback.UpdateJob(agentJob));
        }

        public void DeleteJob(Guid agentId, long jobId)
        {
            Demand("EditBackupJobs");
            // Jobs are deleted on the agent by numeric id, and no database record is touched here.
            this.InvokeOnAgent(agentId, clientCallback => clientCallback.DeleteJob(jobId));
        }

        public void StartBackupJob(Guid agentId, long backupJobId)
        {
            Demand("StartBackupJobs");
            this.InvokeOnAgent(agentId, clientCallback => clientCallback.StartBackupJob(backupJobId));
        }

        #endregion Jobs

        #region Settings and licence

        public StatusObject GetCurrentStatusAndAlertsForUser(string userName)
        {
            return this.Invoke(() =>
            {
                // The counts are built from the helper's agent list, and job histories of agents
                // outside that list are filtered out below.
                var agents = this.managementServiceHelper.GetAllAgents();
                var agentIds = agents.Select(a => a.AgentId).ToList();
                var now = DateTime.UtcNow;
                var user = this.managementServiceHelper.GetUser(userName);
                // AlertRangeDays is subtracted from now; for example, a range of 7 puts the alert
                // window's start seven days before now.
                var alertPeriodStart = now.AddDays(-user.AlertRangeDays);
                List<JobHistory> jobHistories;
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                    var monthStart = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
                    // Together with the next line, this picks the earliest of three points: the
                    // alert window start, midnight UTC on the first of the month, and 24 hours
                    // ago. Ten days into a month, a 30-day range gives the window start; a 3-day
                    // range gives the month start; on the first morning of a month, a 0-day range
                    // gives 24 hours ago.
                    var start = alertPeriodStart < monthStart ? alertPeriodStart : monthStart;
                    start = start < now.AddDays(-1) ? start : now.AddDays(-1);
                    // One query covers all three windows, and the per-window counts below filter
                    // this list in memory.
                    jobHistories = new JobHistoryRepository(context, applicationSettingsRepository, this.logReader).GetJobHistories(start, now)
                        .Where(j => agentIds.Contains(j.AgentId)).ToList();

                    // Status values are compared as bytes. CompletedWithWarning counts as
                    // completed, while any other status except Failed counts as neither failed nor
                    // completed.
                    Func<JobHistory, bool> failed = j => j.JobStatus == (byte)Common.JobStatus.Failed;
                    Func<JobHistory, bool> completed = j => j.JobStatus == (byte)Common.JobStatus.Completed || j.JobStatus == (byte)Common.JobStatus.CompletedWithWarning;
                    // The last day means the 24 hours before now, measured on StartDateTime, not
                    // the calendar day.
                    var lastDay = jobHistories.Where(j => j.StartDateTime >= now.AddDays(-1)).ToList();
                    var alertPeriod = jobHistories.Where(j => j.StartDateTime >= alertPeriodStart).ToList();
                    // Each count is taken when the object is built, while the context is still
                    // open.
                    return new StatusObject
                    {
                        TotalAgents = agents.Count,
                        TotalAgentsOnline = agents.Count(a => a.IsConnected),
                        FailedBackupWithinLastDay = lastDay.Count(failed),
                        TotalBackupCompletedLastDay = lastDay.Count(completed),
                        TotalBackupCompletedMonthToDate = jobHistories.Where(j => j.StartDateTime >= monthStart).Count(completed),
                        TimePeriodForAlertsDays = user.AlertRangeDays,
                        AgentsNotSeenInAlertTimePeriod = agents.Count(a => a.LastActivityDate < alertPeriodStart),
                        AgentsNotBackedUpInAlertTimePeriod = agents.Count(a => !alertPeriod.Where(completed).Any(j => j.AgentId == a.AgentId)),
                        AgentsWithFailedBackupsInAlertTimePeriod = alertPeriod.Where(failed).Select(j => j.AgentId).Distinct().Count(),
                        FailedBackupsInAlertTimePeriod = alertPeriod.Count(failed),
                    };
                }
            });
        }

        public void UpdateApplicationSettings(ApplicationSettings updatedSettings)
        {
            Demand("EditSettings");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // Saved through the settings repository, with no product update cache factory;
                    // the context is disposed before the agent service is told.
                    new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null).Update(updatedSettings);
                }

                // Pushes the new settings to the connection status check in AgentService. It runs
                // only after Update has returned, so if Update throws, the push does not happen.
                AgentService.AgentService.UpdateConnectionStatusCheckSettings(updatedSettings);
            });
        }

        public ApplicationSettings GetApplicationSettings()
        {
            Demand("ViewSettings");
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // Reads the settings through the same repository type used by
                    // UpdateApplicationSettings.
                    return new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null).Get();
                }
            });
        }

        public void InvalidateCache(IEnumerable<string> entitySets)
        {
            // Passes the set names straight to the shared database cache; no role is demanded.
            this.Invoke(() => DatabaseConfiguration.Cache.InvalidateSets(entitySets));
        }

        public void UpdateAmazonS3CompatibleCloudStorageAccount(AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount)
        {
            Demand("EditCloudStorageAccounts");
            this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // Single throws when the account id is unknown. Only the seven fields copied
                    // below change; the id and any other stored values stay as they were.
                    var account = context.AmazonS3CompatibleCloudStorageAccounts.Single(a => a.AmazonS3CompatibleCloudStorageAccountId == amazonS3CompatibleCloudStorageAccount.AmazonS3CompatibleCloudStorageAccountId);
                    account.AmazonS3CompatibleStorageServerId = amazonS3CompatibleCloudStorageAccount.AmazonS3CompatibleStorageServerId;
                    account.BackupDirectory = amazonS3CompatibleCloudStorageAccount.BackupDirectory;
                    account.BackupClientLicenseKey = amazonS3CompatibleCloudStorageAccount.BackupClientLicenseKey;
                    account.EncryptionKey = amazonS3CompatibleCloudStorageAccount.EncryptionKey;
                    account.QuotaInGigabytes = amazonS3CompatibleCloudStorageAccount.QuotaInGigabytes;
                    account.BackupClientLicenseExpirationDate = amazonS3CompatibleCloudStorageAccount.BackupClientLicenseExpirationDate;
                    account.BackupClientLicenseQuotaInGigabytes = amazonS3CompatibleCloudStorageAccount.BackupClientLicenseQuotaInGigabytes;
                    // All seven fields are written in one save.
                    context.SaveChanges();
                }
            });
        }

        public ManagementServerLicenseActivation GetLicense()
        {
            // Returns the validated licence with its flag set to false and demands no role.
            return this.Invoke(() => ManagementServerLicenseActivation.GetValidatedLicense(false));
        }

        /// <summary>
        /// An online activation registers the licence for its owner first; a refusal of either step
        /// reaches the client as a LicenseValidationFault, an unreachable licence server as a
        /// LicenseServerUnavailableFault.
        /// </summary>
        public ManagementServerLicenseActivation ActivateLicense(string name, string companyName, string emailAddress, string licenseKey, int? serialNumber, bool isOfflineActivationKey,
            string offlineActivationKey)
        {
            return this.Invoke(() =>
            {
                // The licence server address comes from the shared LicenseService setting, not
                // from the caller.
                var uri = LicenseServer.Common.LicenseService.Uri.ToString();
                // Created before the try so that the validation fault below can carry it even when
                // Register or Activate fails.
                var licenseActivation = new ManagementServerLicenseActivation(isOfflineActivationKey, licenseKey, offlineActivationKey);
                try
                {
                    if (!isOfflineActivationKey)
                    {
                        // Offline keys skip registration and go straight to Activate; the name,
                        // company and email arguments are then not used.
                        licenseActivation.Register(uri, name, companyName, emailAddress);
                    }

                    licenseActivation.Activate(uri);
                }
                catch (LicenseServer.Common.Exceptions.CommunicationFailedException ex)
                {
                    // CommunicationFailedException is caught first, so it becomes the unavailable
                    // fault rather than the general validation fault below.
                    throw new FaultException<LicenseServerUnavailableFault>(new LicenseServerUnavailableFault(ex.Message), ex.Message);
                }
                catch (Exception ex) when (!(ex is FaultException))
                {
                    throw new FaultException<LicenseValidationFault>(new LicenseValidationFault(licenseActivation) { Message = ex.Message }, ex.Message);
                }

                // Returned only when Register, where it applies, and Activate both completed
                // without throwing.
                return licenseActivation;
            });
        }

        #endregion Settings and licence

        private static void OnManagementServerLicenseActivationCompleted(ManagementServerLicenseActivation licenseActivation)
        {
            // Runs on whatever thread raises ActivateCompleted, outside any client request. Keys
            // returns a snapshot, so removing a subscriber during the loop does not break the
            // enumeration.
            foreach (var subscriber in Subscribers.Keys)
            {
                try
                {
                    subscriber.UpdateLicense(licenseActivation);
                }
                catch (Exception)
                {
                    // A subscriber whose UpdateLicense throws is dropped, and the loop goes on
                    // with the rest, so one dead channel does not stop the other updates.
                    Subscribers.TryRemove(subscriber, out _);
                }
            }
        }

        private UserRepository CreateUserRepository(ManagementServerDatabase context)
        {
            // All three repositories share the caller's context, so the user repository's reads
            // belong to the same context as the caller's own work.
            var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
            var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
            return new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
        }

        private PolicyRepository CreatePolicyRepository(ManagementServerDatabase context)
        {
            // Builds a policy repository with its own user and agent repositories, all on the
            // given context. Each call makes new instances, so no repository outlives the
            // operation that created it.
            return new PolicyRepository(context, this.CreateUserRepository(context), new AgentRepository(context, this.mappingEngine));
        }

        /// <summary>
        /// Runs a callback on the connected agent after checking the caller may access it; an
        /// agent that is not connected, or times out, gives an AgentUnavailableFault.
        /// </summary>
        private TResult InvokeOnAgent<TResult>(Guid agentGuid, Func<AgentService.IAgentServiceCallback, TResult> callbackAction, [CallerMemberName] string operationName = null)
        {
            // operationName carries the public method's name, filled in by CallerMemberName at the
            // outer call, down to Invoke.
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    // The access check runs before the callback is fetched, so a caller without
                    // access to the agent is refused before the agent is contacted.
                    this.managementServiceHelper.CheckAgentAccess(context, agentGuid);
                    var clientCallback = this.managementServiceHelper.GetClientCallBack(agentGuid);
                    // The agent call is wrapped in a lambda so that the helper runs it itself and
                    // handles a timeout with the same context.
                    return this.managementServiceHelper.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => callbackAction(clientCallback));
                }
            }, operationName);
        }

        private void InvokeOnAgent(Guid agentGuid, System.Action<AgentService.IAgentServiceCallback> callbackAction, [CallerMemberName] string operationName = null)
        {
            this.InvokeOnAgent(agentGuid, clientCallback =>
            {
                callbackAction(clientCallback);
                // Adapts a void callback to the generic overload by returning a value that is then
                // discarded.
                return true;
            }, operationName);
        }

        /// <summary>
        /// Sends the device to the agent; the database keeps the device with the status the agent
        /// reported once the agent did not refuse it.
        /// </summary>
        private AgentDevice InvokeOnAgentDevice(Guid agentGuid, AgentDevice device, Func<AgentService.IAgentServiceCallback, AgentService.AgentDevice, DeviceActionResult> callbackAction,
            Func<AgentDeviceRepository, AgentDevice, AgentDevice> saveAction, [CallerMemberName] string operationName = null)
        {
            // The device is mapped before the agent is contacted: the agent receives the copy, and
            // the caller's object is updated from the reply below.
            var agentDevice = this.mappingEngine.Map<AgentDevice, AgentService.AgentDevice>(device);
            var result = this.InvokeOnAgent(agentGuid, clientCallback => callbackAction(clientCallback, agentDevice), operationName);
            // The reply's status is written onto the caller's device, together with the current
            // UTC time, before the failure check, so these fields change even when the fault is
            // thrown.
            device.DeviceStatusType = result.DeviceStatusType;
            device.DeviceStatus = result.DeviceStatus;
            device.DeviceStatusUpdated = DateTime.UtcNow;
            // Only the exact string Failure counts as a refusal. It raises an AgentFault with the
            // agent's status text, and nothing is saved.
            if (result.DeviceStatusType == "Failure")
            {
                throw new FaultException<AgentFault>(new AgentFault(agentGuid, result.DeviceStatus), result.DeviceStatus);
            }

            // The save runs in a second Invoke with a new context after the agent call has
            // finished.
            return this.Invoke(() =>
            {
                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                {
                    var agentRepository = new AgentRepository(context, this.mappingEngine);
                    // AgentId is looked up from the Guid, so the stored device points at the
                    // agent's numeric id.
                    device.AgentId = agentRepository.GetAgentId(agentGuid);
                    // The device repository gets its own logger from the injected factory and
                    // shares the agent repository and the context created here.
                    var agentDeviceRepository = new AgentDeviceRepository(context, this.mappingEngine, agentRepository, this.deviceComparer, this.loggerFactory.CreateLogger<AgentDeviceRepository>());
                    var savedDevice = saveAction(agentDeviceRepository, device);
                    // SaveChanges follows saveAction, so whatever the lambda changed is written
                    // before the device is returned.
                    context.SaveChanges();
                    return savedDevice;
                }
            }, operationName);
        }

        /// <summary>
        /// Demands the role in code: Mono does not enforce declarative PrincipalPermission demands,
        /// so each operation demands the role its helper method declares.
        /// </summary>
        private static void Demand(string role)
        {
            try
            {
                // A null name accepts any user name. Demand checks the current thread principal
                // for the role and throws SecurityException otherwise.
                new PrincipalPermission(null, role).Demand();
            }
            catch (SecurityException ex)
            {
                // Translated here because Demand is called before Invoke, outside the try block
                // there that would otherwise catch it.
                throw new FaultException<PermissionFault>(new PermissionFault(ex.Message), ex.Message);
            }
        }

        /// <summary>
        /// Wraps a void operation so both overloads share one try block; the true result is
        /// discarded.
        /// </summary>
        private void Invoke(System.Action operation, [CallerMemberName] string operationName = null)
        {
            this.Invoke(() =>
            {
                operation();
                return true;
            }, operationName);
        }

        /// <summary>
        /// Runs the operation; a refused permission reaches the client as a PermissionFault.
        /// </summary>
        private TResult Invoke<TResult>(Func<TResult> operation, [CallerMemberName] string operationName = null)
        {
            // Only SecurityException is translated. Any other exception, including a
            // FaultException thrown by the operation, leaves unchanged and is handled by the
            // exception shielding policy on the class.
            try
            {
                return operation();
            }
            catch (SecurityException ex)
            {
                throw new FaultException<PermissionFault>(new PermissionFault(ex.Message), ex.Message);
            }
        }
    }
}
