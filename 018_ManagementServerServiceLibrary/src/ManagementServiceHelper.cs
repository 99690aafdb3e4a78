/*
 * Carries out the management service's operations. Each call opens a short-lived
 * ManagementServerDatabase with the configured command timeout, builds repositories over it, and
 * returns BLL objects or raises WCF faults. Access control has two layers: PrincipalPermission
 * role demands on many methods, then CheckAgentAccess or CheckGroupAccess, which pass
 * AccessAllGroups holders and otherwise match the target against the caller's accessible lists.
 * Calls to a live agent take its callback from AgentService and run it through
 * RemoveAgentIfTimedOutAndThrowAgentUnavailableFault, which records activity on success and drops
 * the registration when communication fails. Group and agent moves end by notifying affected
 * connected agents on the thread pool.
 */
namespace ManagementServer.Service.Library
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Permissions;
    using System.Threading;
    using System.ServiceModel;
    using System.Security;
    using ManagementServer.Common;
    using ManagementServer.Service.BLL;
    using AutoMapper;
    using ManagementServer.Service.BLL.Repository;
    using ManagementServer.Database.Model;
    using ManagementServer.Database.Model.Localization;
    using ManagementServer.Service.BLL.Factories;
    using ManagementServer.Service.BLL.EqualityComparers;
    using ManagementServer.Service.BLL.Jobs.Virtualization;
    using ManagementServer.Service.Library.Faults;
    using Microsoft.Extensions.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using Agent = ManagementServer.Service.BLL.Agent;
using ManagementServer.Service.BLL.Jobs.Log;
using Group = ManagementServer.Service.BLL.Group;
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.Library.Configuration;
using Microsoft.AspNetCore.Identity;
using JobHistory = ManagementServer.Service.BLL.JobHistory;

    /// <summary>
    /// Keeps only injected services and the command timeout in fields. Database contexts are
    /// created inside each call, and the acting identity is read from Thread.CurrentPrincipal on
    /// the calling thread. That principal must therefore be set before any method that checks roles
    /// or access is invoked.
    /// </summary>
    public class ManagementServiceHelper
    {
        /// <summary>
        /// AutoMapper instance handed to every repository built here. It also converts between the
        /// agent-service contract types and the BLL types in both directions around agent calls.
        /// </summary>
        private readonly IMapper mappingEngine;
        /// <summary>
        /// Used only to construct JobHistoryRepository, which needs it for job history and job log
        /// reads.
        /// </summary>
        private readonly LogReader logReader;
        /// <summary>
        /// ASP.NET Core Identity manager used to find users by name, read their roles and change
        /// passwords.
        /// </summary>
        private readonly UserManager<ApplicationUser> applicationUserManager;
        /// <summary>
        /// Used only in AuthenticateUser, to verify the password and count failed attempts toward
        /// lockout.
        /// </summary>
        private readonly SignInManager<ApplicationUser> applicationSignInManager;
        /// <summary>
        /// Identity user store, passed only to UserRepository.Add when a user is created.
        /// </summary>
        private readonly IUserStore<ApplicationUser> applicationUserStore;
        /// <summary>
        /// Comparer given to AgentDeviceRepository in GetAgentDevices.
        /// </summary>
        private readonly DeviceComparer deviceComparer;
        /// <summary>
        /// Used only to create the typed logger for AgentDeviceRepository.
        /// </summary>
        private readonly ILoggerFactory loggerFactory;

        /// <summary>
        /// Only CommandTimeoutInSeconds is read from databaseSettings; the settings object itself
        /// is not kept, so later changes to it do not reach this instance.
        /// </summary>
        public ManagementServiceHelper(IMapper mappingEngine, LogReader logReader, DatabaseSettings databaseSettings, UserManager<ApplicationUser> applicationUserManager, SignInManager<ApplicationUser> applicationSignInManager, IUserStore<ApplicationUser> applicationUserStore, DeviceComparer deviceComparer, ILoggerFactory loggerFactory)
        {
            this.mappingEngine = mappingEngine;
            this.logReader = logReader;
            this.applicationUserManager = applicationUserManager;
            this.applicationSignInManager = applicationSignInManager;
            this.applicationUserStore = applicationUserStore;
            this.deviceComparer = deviceComparer;
            this.loggerFactory = loggerFactory;
            this.databaseCommandTimeoutInSeconds = databaseSettings.CommandTimeoutInSeconds;
        }

        /// <summary>
        /// Nullable timeout passed unchanged to every ManagementServerDatabase constructed in this
        /// class, including those opened on thread-pool threads by BroadcastPolicyChanged.
        /// </summary>
        private readonly int? databaseCommandTimeoutInSeconds;

        /// <summary>
        /// Authenticates in three stages and returns the user's Identity role names: lookup by
        /// name, password check with lockout counting, then the management database's Enabled flag.
        /// The async Identity calls are blocked on with .Result, so the method runs synchronously
        /// on the calling thread. Because the disabled check comes last, a disabled user with a
        /// wrong password gets UserAuthenticationFailed, and only a correct password leads to
        /// UserDisabled.
        /// </summary>
        public IList<string> AuthenticateUser(string userName, string password)
        {
            var user = this.applicationUserManager.FindByNameAsync(userName).Result;

            // An unknown name gets the same UserAuthenticationFailed fault as a wrong password, so
            // the response does not tell the two cases apart.
            if (user == null)
            {
                throw new FaultException<ValidationFault>(GetValidationFault(LocalizedText.UserAuthenticationFailed, "User", "UserAuthenticationFailed"));
            }

            // With lockoutOnFailure true, each failed attempt counts toward the Identity lockout
            // policy. Succeeded is false both for a wrong password and for an account that is
            // already locked out.
            var signInResult = this.applicationSignInManager.CheckPasswordSignInAsync(user, password, lockoutOnFailure: true).Result;
            if (!signInResult.Succeeded)
            {
                // IsLockedOut on the loaded user picks the message: a locked-out account gets
                // UserLockedOut, and every other failure gets UserAuthenticationFailed.
                if (user.IsLockedOut)
                {
                    throw new FaultException<ValidationFault>(GetValidationFault(LocalizedText.UserLockedOut, "User", "UserLockedOut"));
                }
                else
                {
                    throw new FaultException<ValidationFault>(GetValidationFault(LocalizedText.UserAuthenticationFailed, "User", "UserAuthenticationFailed"));
                }
            }

            // Check if they are disabled.
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // The repositories are built in dependency order, and this three-step chain recurs
                // throughout the class. UserRepository needs the storage server group repository,
                // which in turn needs the storage server repository, and all of them share one
                // context.
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                var mUser = userRepository.Get(userName);

                // A name with no record in the management database (mUser null) is let through;
                // only an existing record with Enabled false blocks sign-in.
                if (mUser != null && !mUser.Enabled)
                {
                    throw new FaultException<ValidationFault>(GetValidationFault(LocalizedText.UserDisabled, "User", "UserDisabled"));
                }
            }

            // Roles come from the Identity store, not from UserRepository, so they are what
            // PrincipalPermission demands and IsInRole checks see once the principal is built from
            // them.
            return this.applicationUserManager.GetRolesAsync(user).Result;
        }

        /// <summary>
        /// Wraps one ValidationDetail of message, key and tag in a new ValidationFault. Callers
        /// pass a LocalizedText message, a category key such as "User" and a tag naming the
        /// condition, for example "UserLockedOut".
        /// </summary>
        public ValidationFault GetValidationFault(string message, string key, string tag)
        {
            return new ValidationFault { Details = { new ValidationDetail(message, key, tag)} };
        }

        /// <summary>
        /// The declarative demand checks Thread.CurrentPrincipal for the DeleteUsers role when the
        /// method is invoked and raises SecurityException if the role is missing.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "DeleteUsers")]
        public void DeleteUser(long userId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

                // Check if the user they are trying to delete is themselves.
                if (userRepository.Get(Thread.CurrentPrincipal.Identity.Name).UserId != userId)
                {
                    // The user record is loaded before any deletion, so its UserName is still at
                    // hand for the policy cleanup that follows.
                    var userToDelete = userRepository.Get(userId);
                    var agentRepository = new AgentRepository(context, this.mappingEngine);
                    var policyRepository = new PolicyRepository(context, userRepository, agentRepository);
                    // Backup policies used only by this user are cleared before the user row is
                    // deleted. For example, a caller whose own UserId is 12 can delete user 30
                    // this way, but asking to delete 12 reaches the DeleteUserSelfError branch
                    // instead.
                    policyRepository.DeleteUnusedBackupPolicyForUser(userToDelete.UserName);
                    userRepository.Delete(userId);
                }
                else
                {
                    throw new FaultException<ValidationFault>(GetValidationFault(LocalizedText.DeleteUserSelfError, "Users", "DeleteUser"));
                }
            }
        }

        /// <summary>
        /// Existence is checked before access. A missing id therefore yields AgentNoteDoesNotExist
        /// for any caller, while an existing note on an agent outside the caller's groups yields a
        /// SecurityException.
        /// </summary>
        public AgentNote GetAgentNote(long agentNoteId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var agentNote = AgentNote.GetAgentNote(context, agentNoteId);
                if (agentNote == null)
                {
                    throw new FaultException<ValidationFault>(GetValidationFault(LocalizedText.AgentNoteDoesNotExist, "AgentNote", "AgentNoteDoesNotExist"));
                }

                // The check runs against the note's AgentId, so access to a note follows access to
                // its agent.
                this.CheckAgentAccess(context, agentNote.AgentId);

                return agentNote;
            }
        }

        /// <summary>
        /// Throws SecurityException unless the caller holds AccessAllGroups or
        /// UserRepository.CanAccessAgent confirms that the agent id lies in one of the caller's
        /// groups; otherwise it returns normally. It works on the supplied context and saves
        /// nothing, which is why callers run it before they make any change on that context.
        /// </summary>
        public void CheckAgentAccess(ManagementServerDatabase context, long agentId)
        {
            var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
            var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
            var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

            // Check if the user can access all groups.
            if (!Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
            {
                // Check if the user has the Agent in one of their accessible groups.
                if (!userRepository.CanAccessAgent(Thread.CurrentPrincipal.Identity.Name, agentId))
                {
                    throw new SecurityException(LocalizedText.PermissionFaultMessage);
                }
            }
        }

        /// <summary>
        /// Same existence-then-access order as GetAgentNote, except that access follows the note's
        /// group.
        /// </summary>
        public GroupNote GetGroupNote(long groupNoteId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var groupNote = GroupNote.GetGroupNote(context, groupNoteId);

                if (groupNote == null)
                {
                    throw new FaultException<ValidationFault>(GetValidationFault(LocalizedText.GroupNoteDoesNotExist, "GroupNote", "GroupNoteDoesNotExist"));
                }

                // Check if the user can access the group.
                this.CheckGroupAccess(context, groupNote.GroupId);

                // The note is returned after the context is disposed, so only data already loaded
                // by GroupNote.GetGroupNote is available to the caller.
                return groupNote;
            }
        }

        /// <summary>
        /// Convenience overload that opens its own short-lived context for the check, separate from
        /// any context the caller is holding.
        /// </summary>
        public void CheckGroupAccess(long? groupId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckGroupAccess(context, groupId);
            }
        }

        /// <summary>
        /// Group access rule used throughout the class. For a caller without AccessAllGroups whose
        /// accessible list is {3, 7}, groupId 7 passes, 5 throws, and null throws because the root
        /// group is reserved for AccessAllGroups holders.
        /// </summary>
        public void CheckGroupAccess(ManagementServerDatabase context, long? groupId)
        {
            var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
            var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
            var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

            // Check if the user can access all groups.
            if (!Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
            {
                // Check that the groupId supplied is one of the user's accessible groups.
                // A Null groupId (Root Group) is only accessible to users who can access all groups.
                if ((!groupId.HasValue) || (!userRepository.GetAccessibleGroupsIdList(Thread.CurrentPrincipal.Identity.Name).Contains(groupId.Value)))
                {
                    throw new SecurityException(LocalizedText.PermissionFaultMessage);
                }
            }
        }

        /// <summary>
        /// Guid form of the agent access check. It is used by the operations that contact a live
        /// agent, which AgentService addresses by Guid, while the long overload serves
        /// database-only operations.
        /// </summary>
        public void CheckAgentAccess(ManagementServerDatabase context, Guid agentGuid)
        {
            var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
            var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
            var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

            // Check if the user can access all groups.
            if (!Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
            {
                // Check if the user has the Agent in one of their accessible groups.
                if (!userRepository.CanAccessAgent(Thread.CurrentPrincipal.Identity.Name, agentGuid))
                {
                    throw new SecurityException(LocalizedText.PermissionFaultMessage);
                }
            }
        }

        /// <summary>
        /// Delegates to the static UserRepository.ChangePassword and returns the IdentityResult, so
        /// callers can read individual errors. No role or ownership check is made in this method.
        /// </summary>
        public IdentityResult ChangeUserPassword(string userName, string oldPassword, string newPassword)
        {
            return UserRepository.ChangePassword(userName, oldPassword, newPassword, this.applicationUserManager);
        }

        /// <summary>
        /// Overload that also stores passwordHint and reduces the outcome to a bool.
        /// </summary>
        public bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string passwordHint)
        {
            return UserRepository.ChangePassword(userName, oldPassword, newPassword, passwordHint, this.applicationUserManager);
        }

        /// <summary>
        /// Creates the user through UserRepository.Add, supplying the Identity user store. The
        /// password arrives as encryptedPassword and is passed on unchanged.
        /// </summary>
        public User AddUser(User userToAdd, string encryptedPassword, string passwordHint)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                return new UserRepository(context, this.mappingEngine, storageServerGroupRepository).Add(userToAdd, encryptedPassword, passwordHint, this.applicationUserStore);
            }
        }

        /// <summary>
        /// Loads every job history between the two UTC dates. For callers without AccessAllGroups
        /// it then keeps only entries whose AgentId is in the caller's accessible agent list.
        /// </summary>
        public List<JobHistory> GetJobHistories(DateTime startDateUtc, DateTime endDateUtc)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // ApplicationSettingsRepository is built with a null productUpdateCacheFactory
                // here and in the other job-history and configuration methods;
                // JobHistoryRepository takes it together with the log reader.
                var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                var jobHistories = new JobHistoryRepository(context, applicationSettingsRepository, this.logReader).GetJobHistories(startDateUtc, endDateUtc);
                if (!Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
                {
                    var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                    var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                    var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                    // The filtering happens in memory after the full date range has been loaded.
                    // GetAccessibleAgentIdList is called inside the predicate, so it is evaluated
                    // once for each history entry.
                    jobHistories = jobHistories.Where(j => userRepository.GetAccessibleAgentIdList(Thread.CurrentPrincipal.Identity.Name).Contains(j.AgentId)).ToList();
                }

                return jobHistories;
            }
        }

        /// <summary>
        /// The agent access check runs first, so a caller outside the agent's groups gets
        /// SecurityException before any log is read.
        /// </summary>
        public JobLog GetAgentJobLog(long agentId, long jobId, LogFileType logFileType, bool includeExceptions)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                return new JobHistoryRepository(context, applicationSettingsRepository, this.logReader).GetAgentJob(agentId, jobId, logFileType, includeExceptions);
            }
        }

        /// <summary>
        /// Returns database agents enriched with live connection state from AgentService. Callers
        /// with neither ViewAgentsAndGroups nor EditAgents get an empty list instead of a
        /// SecurityException.
        /// </summary>
        public List<Agent> GetAllAgents()
        {
            if (!Thread.CurrentPrincipal.IsInRole("ViewAgentsAndGroups") && !Thread.CurrentPrincipal.IsInRole("EditAgents"))
            {
                return new List<Agent>();
            }

            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                List<Agent> agents;

                var agentRepository = new AgentRepository(context, this.mappingEngine);
                // AccessAllGroups holders get every agent. Everyone else gets only the agents
                // whose ids appear in their accessible agent list.
                if (Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
                {
                    agents = agentRepository.GetAllAgents();
                }
                else
                {
                    var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                    var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);

                    var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                    var agentIdsAccessible = userRepository.GetAccessibleAgentIdList(Thread.CurrentPrincipal.Identity.Name);

                    agents = agentRepository.GetAllAgents(agentIdsAccessible);
                }

                // Connection state comes from the registered client list, not the database.
                // IsConnected is true only for agents with a registration, whatever their stored
                // status.
                var registeredClients = Library.AgentService.AgentService.GetRegisteredClientList();
                var registeredClientList = registeredClients.ToList();
                var connectedAgentIds = registeredClients.Select(c => c.AgentId).ToList();
                foreach (var agent in agents)
                {
                    agent.IsConnected = connectedAgentIds.Contains(agent.AgentId);

                    // An agent with no registration keeps whatever IsNsServiceAvailable value the
                    // repository mapped. An agent with a registration takes the value from the
                    // live registration.
                    var registeredClient =
                        registeredClientList.FirstOrDefault(r => r.AgentId == agent.AgentId);
                    if (registeredClient != null)
                    {
                        agent.IsNsServiceAvailable = registeredClient.IsNsServiceAvailable;
                    }
                }

                return agents;
            }
        }

        /// <summary>
        /// Returns the agent's devices. When refreshDevicesFromAgent is true and the agent supports
        /// it, the list is fetched live and persisted; without that support the live backup
        /// destinations are used, and otherwise the stored list is returned. When the agent is
        /// unreachable, the devices last stored in the database are returned instead of a fault.
        /// </summary>
        public List<AgentDevice> GetAgentDevices(Guid agentGuid, bool refreshDevicesFromAgent)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var agentRepository = new AgentRepository(context, this.mappingEngine);
                var agentDeviceRepository = new AgentDeviceRepository(context, this.mappingEngine, agentRepository, deviceComparer, this.loggerFactory.CreateLogger<AgentDeviceRepository>());

                // The database agent supplies SupportsGetDevices, which picks the branch, and the
                // numeric AgentId that the repositories key on.
                var agent = agentRepository.Get(agentGuid);
                try
                {
                    // GetClientCallBack throws FaultException<AgentUnavailableFault> when the
                    // agent is not registered. That fault is caught below, so a disconnected agent
                    // still yields its stored devices.
                    var clientCallback = this.GetClientCallBack(agentGuid);
                    if (agent.SupportsGetDevices)
                    {
                        if (refreshDevicesFromAgent)
                        {
                            var returnList = this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, clientCallback.HandleGetAgentDevices);
                            // Devices the agent reports with AgentId 0 are given this agent's
                            // database id before mapping, so the refreshed rows attach to the
                            // right agent.
                            returnList.Where(x => x.AgentId == 0).ToList().ForEach(x => x.AgentId = agent.AgentId);
                            var agentDeviceList = this.mappingEngine.Map<List<Library.AgentService.AgentDevice>, List<AgentDevice>>(returnList);
                            // The returned list is what RefreshAgentDevices produces after merging
                            // the live devices for this agent.
                            return agentDeviceRepository.RefreshAgentDevices(agent.AgentId, agentDeviceList, false, true);
                        }
                        else
                        {
                            return agentDeviceRepository.GetAgentDevices(agent.AgentId);
                        }
                    }
                    else
                    {
                        // Agents without SupportsGetDevices are asked for backup destination
                        // objects instead, with a null path and types value 31. Each result
                        // becomes an AgentSystemDevice that carries only its Name, and nothing is
                        // stored for these agents.
                        var backupDestinationObjects = this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => clientCallback.HandleGetBackupDestinationObjects(null, 31));
                        var agentSystemDevices = new List<AgentDevice>();
                        foreach (var backupDestinationObject in backupDestinationObjects)
                        {
                            agentSystemDevices.Add(new AgentSystemDevice() { Name = backupDestinationObject.Name});
                        }

                        return agentSystemDevices;
                    }
                }
                catch (TimeoutException)
                {
                    // On a timeout the registration is dropped and control falls through to the
                    // stored-device fallback below.
                    Library.AgentService.AgentService.RemoveClientMachine(context, this.mappingEngine, agentGuid);
                }
                catch (FaultException<AgentUnavailableFault>)
                {
                    // An unavailable agent, whether found by GetClientCallBack or raised by the
                    // helper, also drops the registration and falls through to the stored list.
                    Library.AgentService.AgentService.RemoveClientMachine(context, this.mappingEngine, agentGuid);
                }

                // Fallback result after either catch: the device list persisted for this agent.
                return agentDeviceRepository.GetAgentDevices(agent.AgentId);
            }
        }

        /// <summary>
        /// Looks up the agent's registered callback channel by Guid. With throwExceptionIfNull
        /// true, a missing registration becomes FaultException&lt;AgentUnavailableFault&gt;; with
        /// false, null is returned and the caller must handle it.
        /// </summary>
        public Library.AgentService.IAgentServiceCallback GetClientCallBack(Guid agentGuid, bool throwExceptionIfNull = true)
        {
            var clientCallback = Library.AgentService.AgentService.GetClientCallback(agentGuid);
            if ((clientCallback == null) && (throwExceptionIfNull))
            {
                throw new FaultException<AgentUnavailableFault>(new AgentUnavailableFault(agentGuid));
            }

            return clientCallback;
        }

        /// <summary>
        /// Asks the agent to activate the named policy, passing the caller's name from
        /// Thread.CurrentPrincipal. The explicit true makes a communication failure surface as
        /// AgentUnavailableFault.
        /// </summary>
        public void ActivateClientBackupPolicy(Guid agentGuid, string backupPolicyName)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var clientCallback = this.GetClientCallBack(agentGuid);
                this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => clientCallback.HandleActivateClientBackupPolicy(Thread.CurrentPrincipal.Identity.Name, backupPolicyName), true);
            }
        }

        /// <summary>
        /// The BLL hypervisor is mapped to the agent-service contract type before the agent is
        /// contacted. The Guid the agent returns for the new hypervisor is passed straight back.
        /// </summary>
        public Guid AddHypervisor(Guid agentId, Hypervisor hypervisor, bool testConnection)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);
                var hypervisorToAdd = this.mappingEngine.Map<Hypervisor, Library.AgentService.Hypervisor>(hypervisor);
                var clientCallback = this.GetClientCallBack(agentId);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentId, () => clientCallback.AddHypervisor(hypervisorToAdd, testConnection));
            }
        }

        /// <summary>
        /// The device is mapped to the contract type, then the agent's own credential check runs;
        /// its result is returned unmapped.
        /// </summary>
        public CheckCredentialResult CheckDeviceCredential(Guid agentGuid, AgentDevice device)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var clientCallback = this.GetClientCallBack(agentGuid);
                var agentDevice = this.mappingEngine.Map<AgentDevice, Library.AgentService.AgentDevice>(device);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => clientCallback.HandleCheckDeviceCredential(agentDevice));
            }
        }

        /// <summary>
        /// Throws AgentUnavailableFault if the agent cannot be reached, because the void helper is
        /// called with true.
        /// </summary>
        public void DeleteHypervisor(Guid agentId, Guid hypervisorId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                var clientCallback = this.GetClientCallBack(agentId);
                this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentId, () => clientCallback.DeleteHypervisor(hypervisorId), true);
            }
        }

        /// <summary>
        /// Maps the XSP device to the contract type and returns the agent's CallbackActionResult as
        /// is.
        /// </summary>
        public CallbackActionResult EmptyAgentXspDeviceTemporaryFolder(Guid agentGuid, AgentXspDevice xspDevice)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var device = this.mappingEngine.Map<AgentXspDevice, Library.AgentService.AgentXspDevice>(xspDevice);
                var clientCallback = this.GetClientCallBack(agentGuid);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => clientCallback.HandleEmptyAgentXspDeviceTemporaryFolder(device));
            }
        }

        /// <summary>
        /// The group access check comes first, so a null GroupId, meaning the root group, is
        /// refused to callers without AccessAllGroups. UserName is then overwritten with the
        /// current principal's name, discarding whatever author the caller supplied.
        /// </summary>
        public void CreateGroupNote(GroupNote noteToAdd)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckGroupAccess(context, noteToAdd.GroupId);
                var userName = Thread.CurrentPrincipal.Identity.Name;
                noteToAdd.UserName = userName;
                GroupNote.CreateGroupNote(context, noteToAdd);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Runs an agent call and classifies its failure. A TimeoutException, an
        /// ObjectDisposedException, or a CommunicationException that is not a FaultException counts
        /// as the agent being gone; because &amp;&amp; binds tighter than ||, the FaultException
        /// exclusion applies only to CommunicationException. Typed faults sent by the agent derive
        /// from FaultException, so they propagate unchanged and are left to the caller.
        /// </summary>
        public void RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(ManagementServerDatabase context, Guid agentId, System.Action action, bool throwAgentUnavailableFault = true)
        {
            try
            {
                action.Invoke();

                // The agent responded, so record its activity.
                var agentRepository = new AgentRepository(context, this.mappingEngine);
                // The activity date is written only after the call returns without an exception.
                agentRepository.UpdateActivityDate(agentId);
            }
            catch (Exception ex) when (ex is TimeoutException || ex is ObjectDisposedException || ex is CommunicationException && !(ex is FaultException))
            {
                // RemoveClientMachine runs before the flag is read, so the registration is dropped
                // even in the silent mode that BroadcastPolicyChanged uses.
                Library.AgentService.AgentService.RemoveClientMachine(context, this.mappingEngine, agentId);

                // With false, the failure is swallowed after the removal and the method returns
                // normally.
                if (throwAgentUnavailableFault)
                {
                    throw new FaultException<AgentUnavailableFault>(new AgentUnavailableFault(agentId));
                }
            }
        }

        /// <summary>
        /// Same filter and removal as the void overload, but the fault is always thrown because
        /// there is no result to return. Exceptions outside the filter, such as
        /// BackupClientBusyFault, propagate unchanged and leave the activity date as it was.
        /// </summary>
        public TResult RemoveAgentIfTimedOutAndThrowAgentUnavailableFault<TResult>(ManagementServerDatabase context, Guid agentId, Func<TResult> action)
        {
            try
            {
                var result = action.Invoke();

                // The agent responded, so record its activity.
                var agentRepository = new AgentRepository(context, this.mappingEngine);
                // The result is returned only after the activity date is updated, so the work done
                // inside the lambda, including any mapping, has already succeeded.
                agentRepository.UpdateActivityDate(agentId);
                return result;
            }
            catch (Exception ex) when (ex is TimeoutException || ex is ObjectDisposedException || ex is CommunicationException && !(ex is FaultException))
            {
                Library.AgentService.AgentService.RemoveClientMachine(context, this.mappingEngine, agentId);
                throw new FaultException<AgentUnavailableFault>(new AgentUnavailableFault(agentId));
            }
        }

        /// <summary>
        /// path and types are forwarded to the agent exactly as given; their meaning is left to the
        /// agent.
        /// </summary>
        public List<BackupDestinationObject> GetBackupDestinationObjects(Guid agentGuid, string path, int types)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var clientCallback = this.GetClientCallBack(agentGuid);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => clientCallback.HandleGetBackupDestinationObjects(path, types));
            }
        }

        /// <summary>
        /// The agent access check guards the deletion; JobHistoryRepository then removes the one
        /// job's history for that agent.
        /// </summary>
        public void DeleteAgentJobHistory(long agentId, long jobId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                new JobHistoryRepository(context, applicationSettingsRepository, this.logReader).DeleteJobHistory(agentId, jobId);
            }
        }

        /// <summary>
        /// Only the live agent can list its source objects, so the request goes over the callback
        /// rather than to the database.
        /// </summary>
        public List<BackupSourceObject> GetBackupSourceObjects(Guid agentGuid, string path, int backupSourceObjectFlags)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                // Use the client to do this.
                var clientCallback = this.GetClientCallBack(agentGuid);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => clientCallback.HandleGetBackupSourceObjects(path, backupSourceObjectFlags));
            }
        }

        /// <summary>
        /// The callback method group is passed as a Func&lt;List&lt;string&gt;&gt;, which selects
        /// the generic helper overload that always throws on failure.
        /// </summary>
        public List<string> GetClientBackupPolicies(Guid agentGuid)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var clientCallback = this.GetClientCallBack(agentGuid);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, clientCallback.HandleGetClientBackupPolicies);
            }
        }

        /// <summary>
        /// A missing note is a silent no-op here, unlike GetAgentNote, which faults. The access
        /// check runs only when the note exists.
        /// </summary>
        public void DeleteAgentNote(long agentNoteId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var agentNote = AgentNote.GetAgentNote(context, agentNoteId);
                if (agentNote != null)
                {
                    this.CheckAgentAccess(context, agentNote.AgentId);

                    AgentNote.DeleteAgentNote(context, agentNoteId);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Mapping back to BLL RestoreMedia happens inside the lambda, so the activity date is
        /// recorded only once the agent call and the mapping have both succeeded.
        /// </summary>
        public List<RestoreMedia> GetRestoreMediaList(Guid agentGuid, RestoreMedia restoreMedia)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var restoreMediaToUse = this.mappingEngine.Map<RestoreMedia, Library.AgentService.RestoreMedia>(restoreMedia);

                var clientCallback = this.GetClientCallBack(agentGuid);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () =>
                {
                    var callbackResult = clientCallback.HandleGetRestoreMediaList(restoreMediaToUse);
                    return this.mappingEngine.Map<List<Library.AgentService.RestoreMedia>, List<RestoreMedia>>(callbackResult);
                });
            }
        }

        /// <summary>
        /// Requires the CreateRestoreJobs role and agent access, then forwards the media, session,
        /// path and secretKey to the agent.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "CreateRestoreJobs")]
        public List<BackupSourceObject> GetRestoreObjects(Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentGuid);

                var mappedMedia = this.mappingEngine.Map<RestoreMedia, Library.AgentService.RestoreMedia>(media);
                var clientCallback = this.GetClientCallBack(agentGuid);

                try
                {
                    return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentGuid, () => clientCallback.HandleGetRestoreObjects(mappedMedia, sessionName, path, secretKey));
                }
                catch (FaultException<BackupClientBusyFault>)
                {
                    // BackupClientBusyFault passes through the helper untouched because it is a
                    // FaultException. Here it is turned into an AgentFault with a localized busy
                    // message for this agent.
                    throw new FaultException<AgentFault>(new AgentFault(agentGuid, LocalizedText.GetRestoreObjectsBackupClientBusy));
                }
            }
        }

        /// <summary>
        /// Maps the parent object to the contract type, asks the agent for children of the
        /// requested types under the given hypervisor, and maps the reply back.
        /// </summary>
        public List<VirtualObject> GetVirtualObjects(Guid agentId, Guid hypervisorId, VirtualObject parent, VirtualObjectTypes virtualObjectTypes)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);
                var virtualObject = this.mappingEngine.Map<VirtualObject, Library.AgentService.VirtualObject>(parent);
                var clientCallback = this.GetClientCallBack(agentId);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentId, () =>
                {
                    var callbackResult = clientCallback.GetVirtualObjects(hypervisorId, virtualObject, virtualObjectTypes);
                    return this.mappingEngine.Map<List<Library.AgentService.VirtualObject>, List<VirtualObject>>(callbackResult);
                });
            }
        }

        /// <summary>
        /// Hypervisors are read live from the agent, not from the database, so an unreachable agent
        /// yields AgentUnavailableFault.
        /// </summary>
        public List<Hypervisor> GetHypervisors(Guid agentId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                var clientCallback = this.GetClientCallBack(agentId);
                return this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, agentId, () =>
                {
                    var callbackResult = clientCallback.GetHypervisors();
                    return this.mappingEngine.Map<List<Library.AgentService.Hypervisor>, List<Hypervisor>>(callbackResult);
                });
            }
        }

        /// <summary>
        /// includeNoteContent is forwarded to AgentNote.GetAgentNoteList, which decides how much of
        /// each note is loaded.
        /// </summary>
        public List<AgentNote> GetAllAgentNotes(long agentId, bool includeNoteContent)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                return AgentNote.GetAgentNoteList(context, agentId, includeNoteContent);
            }
        }

        /// <summary>
        /// The long groupId becomes a non-null long?, so the root-group refusal in CheckGroupAccess
        /// never applies here; only list membership matters.
        /// </summary>
        public List<GroupNote> GetAllGroupNotes(long groupId, bool includeNoteContent)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckGroupAccess(context, groupId);

                return GroupNote.GetGroupNoteList(context, groupId, includeNoteContent);
            }
        }

        /// <summary>
        /// Combines the ViewJobHistory role demand with the agent access check before the histories
        /// in the date range are read.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "ViewJobHistory")]
        public List<JobHistory> GetAgentJobHistory(long agentId, DateTime startDateUtc, DateTime endDateUtc)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                return new JobHistoryRepository(context, applicationSettingsRepository, this.logReader).GetAgentJobHistory(agentId, startDateUtc, endDateUtc);
            }
        }

        /// <summary>
        /// Access is checked on the parent, not on the new group. A null ParentGroupId, which
        /// places the group at the root, is therefore allowed only to AccessAllGroups holders.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditAgents")]
        public Group AddGroup(Group groupToAdd)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckGroupAccess(context, groupToAdd.ParentGroupId);

                return Group.AddGroup(context, groupToAdd);
            }
        }

        /// <summary>
        /// The explicit (long?) cast selects the nullable GetGroupById overload; the id is always
        /// present here.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "ViewAgentsAndGroups")]
        public Group GetGroupById(long groupId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckGroupAccess(context, groupId);

                return Group.GetGroupById(context, (long?)groupId);
            }
        }

        /// <summary>
        /// Like DeleteAgentNote, a missing note is ignored without a fault, and access is checked
        /// against the note's group only when the note exists.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditAgents")]
        public void DeleteGroupNote(long groupNoteId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var groupNote = GroupNote.GetGroupNote(context, groupNoteId);
                if (groupNote != null)
                {
                    this.CheckGroupAccess(context, groupNote.GroupId);
                    GroupNote.DeleteGroupNote(context, groupNoteId);
                    context.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Updates a group, checking access to the group itself and, when its parent changes, to
        /// the new parent. After a successful save that moved the group, it notifies the connected
        /// agents in the moved subtree. The notification is sent after the context is disposed, and
        /// the method returns null when no stored group matches GroupId.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditAgents")]
        public Group UpdateGroup(Group groupToUpdate)
        {
            group updatedGroup = null;
            List<long> agentIdsForGroupTree = new List<long>();
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // We have to check before and after as we need to see if the groupToUpdate.ParentGroupId is actually accessible which it might not be 
                // which we cannot find out by looking at groupToUpdate.ParentGroupId.
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                // The accessible group list is read once, before the update, and is used to decide
                // whether the new parent may be targeted.
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                
                // Get a list of all the groups that the current user can access (accessible groups).
                var accessibleGroupsIdList = userRepository.GetAccessibleGroupsIdList(Thread.CurrentPrincipal.Identity.Name);

                // Check if the Group is accessible to the user
                this.CheckGroupAccess(groupToUpdate.GroupId);

                // ogGroup is the stored group before the update and supplies the old ParentGroupId
                // for comparison.
                var ogGroup = Group.GetGroupById(context, groupToUpdate.GroupId);
                if (ogGroup != null)
                {
                    // Check that if the Group parent needs updating that they can update/access it.
                    if ((ogGroup.ParentGroupId != groupToUpdate.ParentGroupId) && (!Thread.CurrentPrincipal.IsInRole("AccessAllGroups")))
                    {
                        // Only a non-null new parent is checked against the list. For example,
                        // moving group 9 from parent 3 to parent 5 when the list is {3, 9} throws
                        // SecurityException.
                        if ((groupToUpdate.ParentGroupId.HasValue) && (!accessibleGroupsIdList.Contains((long)groupToUpdate.ParentGroupId)))
                        {
                            throw new SecurityException(LocalizedText.PermissionFaultMessage);
                        }
                    }
                    
                    // Update the Group.
                    updatedGroup = Group.UpdateGroup(context, groupToUpdate);
                    // Agents in the tree are collected only when rows were saved and the parent
                    // changed. Otherwise agentIdsForGroupTree stays empty and
                    // BroadcastPolicyChanged returns at once.
                    if (context.SaveChanges() > 0)
                    {
                        // Check if there is a change in the group's lineage. (Group that was moved)
                        if (ogGroup.ParentGroupId != groupToUpdate.ParentGroupId)
                        {
                            // GetAgentsInGroupTree is called after SaveChanges, so it reads the
                            // group at its new position.
                            agentIdsForGroupTree = Group.GetAgentsInGroupTree(context, groupToUpdate.GroupId);
                        }
                    }
                }
            }

            // Notify all clients that a change has occured.
            this.BroadcastPolicyChanged(agentIdsForGroupTree);

            // updatedGroup stays null when GroupId matched no stored group; the caller then
            // receives null.
            if (updatedGroup != null)
            {
                return Group.ConvertToGroup(updatedGroup);
            }

            return null;
        }

        /// <summary>
        /// Tells each connected agent in agentIdList that its backup policies changed. An empty
        /// list, no registered clients, or no matching client ends the method without work.
        /// </summary>
        public void BroadcastPolicyChanged(List<long> agentIdList)
        {
            if (agentIdList.Count == 0)
            {
                return;
            }

            var clients = Library.AgentService.AgentService.GetRegisteredClientList().ToList();
            if (clients.Count > 0)
            {
                var accessedClients = clients.Where(c => agentIdList.Contains(c.AgentId)).ToList();
                if (accessedClients.Count > 0)
                {
                    foreach (var client in accessedClients)
                    {
                        // Each notification is queued on the thread pool with its own context,
                        // because the work item may outlive the caller's context. The method
                        // returns before any agent has been told.
                        ThreadPool.QueueUserWorkItem((state) =>
                        {
                            // An exception escaping a thread-pool work item would end the process,
                            // so channel failures are caught inside the work item.
                            try
                            {
                                using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
                                {
                                    // false stops the helper from throwing AgentUnavailableFault;
                                    // an unreachable agent still has its registration removed.
                                    this.RemoveAgentIfTimedOutAndThrowAgentUnavailableFault(context, client.AgentGuid, () => client.Callback.HandleBackupPoliciesChanged(), false);
                                }
                            }
                            catch (CommunicationException)
                            {
                                // The agent's channel can no longer be used, so it cannot be notified.
                            }
                            catch (ObjectDisposedException)
                            {
                                // The agent's channel has been closed, so it cannot be notified.
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The access check uses the overload that opens its own context, while the deletion runs
        /// on this method's context.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditAgents")]
        public void DeleteGroup(long groupId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckGroupAccess(groupId);

                Group.DeleteGroup(context, groupId);
            }
        }

        /// <summary>
        /// The agent access check precedes the read, so an agent outside the caller's groups raises
        /// SecurityException rather than returning data.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "ViewAgentsAndGroups")]
        public Agent GetAgentById(long agentId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                var agentRepository = new AgentRepository(context, this.mappingEngine);
                return agentRepository.GetAgentById(agentId);
            }
        }

        /// <summary>
        /// Updates an agent. When its group changes, the caller must also be able to access the
        /// destination group, and the agent is told to reload its policies after a successful save.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditAgents")]
        public Agent UpdateAgent(Agent agentToUpdate)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentToUpdate.AgentGuid);

                var agentRepository = new AgentRepository(context, this.mappingEngine);
                var originalAgent = agentRepository.Get(agentToUpdate.AgentGuid);
                if (originalAgent != null)
                {
                    // Access to the destination group is checked before the update is applied. A
                    // null GroupId, meaning the root, is refused to callers without
                    // AccessAllGroups.
                    if (originalAgent.GroupId != agentToUpdate.GroupId)
                    {
                        this.CheckGroupAccess(agentToUpdate.GroupId);
                    }

                    agentRepository.Update(agentToUpdate);

                    // The notification goes out only if rows were actually saved and the group
                    // changed. It uses the AgentId carried by the incoming object.
                    if (context.SaveChanges() > 0)
                    {
                        if (originalAgent.GroupId != agentToUpdate.GroupId)
                        {
                            this.BroadcastPolicyChanged(new List<long> { agentToUpdate.AgentId });
                        }
                    }
                }
            }

            // The incoming object is returned as passed, even when no stored agent matched its
            // Guid.
            return agentToUpdate;
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "EditAgents")]
        public void DeleteAgentById(long agentId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, agentId);

                var agentRepository = new AgentRepository(context, this.mappingEngine);
                // The agent is read before deletion so its AgentGuid is still available for
                // removing the live registration.
                var agent = agentRepository.GetAgentById(agentId);

                // The registration is removed only when DeleteById reports that a row was deleted.
                if (agentRepository.DeleteById(agentId))
                {
                    Library.AgentService.AgentService.RemoveClientMachine(context, this.mappingEngine, agent.AgentGuid);
                }
            }
        }

        /// <summary>
        /// Unlike CreateGroupNote, the note's UserName is kept as supplied. The save follows the
        /// agent access check.
        /// </summary>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditAgents")]
        public void CreateAgentNote(AgentNote noteToAdd)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckAgentAccess(context, noteToAdd.AgentId);

                AgentNote.CreateAgentNote(context, noteToAdd);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Builds the user repository chain that ActionRepository needs and returns the action with
        /// the given id.
        /// </summary>
        public BLL.Action GetAction(long actionId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                return new ActionRepository(context, this.mappingEngine, userRepository).Get(actionId);
            }
        }

        /// <summary>
        /// The access check opens its own context; the user list is then read on this method's
        /// context.
        /// </summary>
        public List<User> GetAllUsersForGroup(long groupId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                this.CheckGroupAccess(groupId);

                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                return new UserRepository(context, this.mappingEngine, storageServerGroupRepository).GetAllUsersForGroup(groupId);
            }
        }

        /// <summary>
        /// Gets all Roles in the System..
        /// </summary>
        /// <returns>List of Roles.</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "ViewRoles")]
        public List<Role> GetAllRoles()
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                return new RoleRepository(context, this.mappingEngine).Get();
            }
        }

        /// <summary>
        /// Gets the Role with the given Id.
        /// </summary>
        /// <param name="roleId">Id of the Role to get.</param>
        /// <returns>Role with the given Id.</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "ViewRoles")]
        public Role GetRole(long roleId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                return new RoleRepository(context, this.mappingEngine).Get(roleId);
            }
        }

        /// <summary>
        /// Adds a Role to the System.
        /// </summary>
        /// <param name="newRole">Role to add.</param>
        /// <returns>Added Role.</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "CreateRoles")]
        public Role AddRole(Role newRole)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var roleRepository = new RoleRepository(context, this.mappingEngine);
                roleRepository.Add(newRole);
                context.SaveChanges();

                // The role is read back by RoleName after saving, so the result reflects the
                // stored row rather than the object passed in.
                return roleRepository.Get(newRole.RoleName);
            }
        }

        /// <summary>
        /// Updates the given role.
        /// </summary>
        /// <param name="roleToUpdate">Role to update.</param>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditRoles")]
        public void UpdateRole(Role roleToUpdate)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // Changes are persisted by the SaveChanges call that follows the repository
                // update.
                new RoleRepository(context, this.mappingEngine).Update(roleToUpdate);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes the Role by the given Id.
        /// </summary>
        /// <param name="roleId">Id of Role to delete.</param>
        [PrincipalPermission(SecurityAction.Demand, Role = "DeleteRoles")]
        public void DeleteRole(long roleId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                new RoleRepository(context, this.mappingEngine).Delete(roleId);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets all Users in the System..
        /// </summary>
        /// <returns>List of Users.</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "ViewUsers")]
        public List<User> GetAllUsers()
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                return new UserRepository(context, this.mappingEngine, storageServerGroupRepository).List();
            }
        }

        /// <summary>
        /// Gets the User with the given Id.
        /// </summary>
        /// <param name="userId">Id of the User to get.</param>
        /// <returns>User with the given Id.</returns>
        [PrincipalPermission(SecurityAction.Demand, Role = "ViewUsers")]
        public User GetUserById(long userId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                return new UserRepository(context, this.mappingEngine, storageServerGroupRepository).Get(userId);
            }
        }

        /// <summary>
        /// Create a new dashboard configuration for a User.
        /// </summary>
        /// <param name="userName">Name of the User.</param>
        /// <param name="dashboardConfiguration">Dashboard configurations to create.</param>
        [PrincipalPermission(SecurityAction.Demand, Role = "EditDashboardConfiguration")]
        public void CreateDashboardConfiguration(string userName, DashboardConfiguration dashboardConfiguration)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                var dashboardConfigurationRepository = new DashboardConfigurationRepository(context, this.mappingEngine, userRepository);
                // No SaveChanges follows here, so any persistence is left to
                // DashboardConfigurationRepository.Insert.
                dashboardConfigurationRepository.Insert(userName, dashboardConfiguration);
            }
        }

        /// <summary>
        /// Updates the given user.
        /// </summary>
        /// <param name="userToUpdate">User to update.</param>
        public void UpdateUser(User userToUpdate)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

                // Check if the user they are trying to update is themselves.
                if (userRepository.Get(Thread.CurrentPrincipal.Identity.Name).UserId != userToUpdate.UserId)
                {
                    // Check if the User saving is allowed to edit users (For changing other users).
                    var principalPermission = new PrincipalPermission(null, "EditUsers");
                    // PrincipalPermission with a null name matches any identity that holds
                    // EditUsers. Demand throws SecurityException otherwise, so callers may edit
                    // their own record without the role but need it to edit anyone else's.
                    principalPermission.Demand();
                }

                // No SaveChanges follows in this method; persistence is left to
                // UserRepository.Update.
                userRepository.Update(userToUpdate);
            }
        }

        /// <summary>
        /// Stores the dashboard job-status day count for the calling user. The user is read through
        /// GetUser, which uses a separate context, and the row is then created or updated on a
        /// second context.
        /// </summary>
        public void UpdateDashboardConfigurationDays(int jobStatusDays)
        {
            // Use the current principal user as this user manages this information.
            var userName = Thread.CurrentPrincipal.Identity.Name;
            User user = this.GetUser(userName);

            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // SingleOrDefault expects at most one dashboard row per user and throws if it
                // finds more.
                var dashboardConfiguration = context.dashboard_configurations.SingleOrDefault(x => x.UserId == user.UserId);
                if (dashboardConfiguration == null)
                {
                    // When the user has no row yet, one is created with JobStatusId 1 and
                    // NumberOfTopCustomers 0 alongside the requested days. The user is recorded as
                    // the modifier, with the current UTC time.
                    context.dashboard_configurations.Add(new Database.Model.dashboard_configurations
                    {
                        UserId = user.UserId,
                        JobStatusId = 1,
                        JobStatusDays = jobStatusDays,
                        NumberOfTopCustomers = 0,
                        ModifiedBy = user.UserId,
                        ModifiedDate = DateTime.UtcNow
                    });
                }
                else
                {
                    // An existing row changes only its days and modification fields; its other
                    // settings are kept.
                    dashboardConfiguration.JobStatusDays = jobStatusDays;
                    dashboardConfiguration.ModifiedBy = user.UserId;
                    dashboardConfiguration.ModifiedDate = DateTime.UtcNow;
                }

                context.SaveChanges();
            }
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "EditDashboardConfiguration")]
        public List<BackupStatus> GetJobStatuses()
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // Every job_status row is loaded and converted to BackupStatus, with no filtering.
                return BackupStatus.ConvertToBackupStatus(this.mappingEngine, context.job_status.ToList()).ToList();
            }
        }

        public User GetUser(string userName)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

                // The user is looked up by name through the repository chain. The result is
                // returned after its context is disposed.
                return userRepository.Get(userName);
            }
        }

        public DashboardConfiguration GetDashboardConfiguration(string userName)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

                // Reads the dashboard configuration for the given user name, not for the current
                // principal.
                return new DashboardConfigurationRepository(context, this.mappingEngine, userRepository).Get(userName);
            }
        }

        /// <summary>
        /// AccessAllGroups holders get every group, each marked as accessible together with its
        /// parent. Everyone else gets the repository's accessible groups for the requested access
        /// type.
        /// </summary>
        public List<Group> GetAllGroups(GroupAccessType groupsAccessType)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                if (Thread.CurrentPrincipal.IsInRole("AccessAllGroups"))
                {
                    var returnValue = Group.GetAllGroups(context);

                    // If a user has AccessAllGroups then they can access all groups along with their parent.
                    returnValue.ForEach(g => g.CanAccess = true);
                    returnValue.ForEach(g => g.CanAccessParent = true);

                    return returnValue;
                }

                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                // groupsAccessType is forwarded unchanged, and the CanAccess flags for this branch
                // are set by the repository.
                return userRepository.GetAccessibleGroups(Thread.CurrentPrincipal.Identity.Name, groupsAccessType);
            }
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "ManageActions")]
        public List<BLL.Action> GetActions()
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                // Every action row is loaded and converted through ActionRepository, which needs
                // the user repository for the conversion.
                return new ActionRepository(context, this.mappingEngine, userRepository).ConvertToActions(context.actions.ToList()).ToList();
            }
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "ManageNotifications")]
        public List<BLL.Notification> GetNotifications()
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // Every notification row is loaded and converted to BLL notifications, with no
                // filtering.
                return BLL.Notification.ConvertToNotifications(this.mappingEngine, context.notifications.ToList()).ToList();
            }
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "ManageActions")]
        public void DeleteAction(int actionDetailId)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                // The lookup matches the ActionId column against the actionDetailId parameter.
                var action = context.actions.SingleOrDefault(x => x.ActionId == actionDetailId);
                context.actions.Remove(action);
                context.SaveChanges();
            }
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "ManageActions")]
        public void AddAction(string userName, BLL.Action action)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

                // userName is passed to the repository alongside the action; the current principal
                // is not consulted here.
                new ActionRepository(context, this.mappingEngine, userRepository).AddAction(userName, action);
            }
        }

        [PrincipalPermission(SecurityAction.Demand, Role = "ManageActions")]
        public void UpdateAction(string userName, BLL.Action action)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);

                // As in AddAction, the supplied userName rather than the principal's name is
                // forwarded to the repository.
                new ActionRepository(context, this.mappingEngine, userRepository).UpdateAction(userName, action);
            }
        }

        public void InsertOrUpdateGeneralConfiguration(string userName, GeneralConfiguration generalConfiguration)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                // GeneralConfigurationRepository receives both the user and application settings
                // repositories and inserts or updates the configuration for userName.
                new GeneralConfigurationRepository(context, this.mappingEngine, userRepository, applicationSettingsRepository).InsertOrUpdate(userName, generalConfiguration);
            }
        }

        public GeneralConfiguration GetGeneralConfiguration(string userName)
        {
            using (var context = new ManagementServerDatabase(this.databaseCommandTimeoutInSeconds))
            {
                var storageServerRepository = new StorageServerRepository(context, this.mappingEngine);
                var storageServerGroupRepository = new StorageServerGroupRepository(context, this.mappingEngine, storageServerRepository);
                var userRepository = new UserRepository(context, this.mappingEngine, storageServerGroupRepository);
                var applicationSettingsRepository = new ApplicationSettingsRepository(context, this.mappingEngine, productUpdateCacheFactory: null);
                // Reads the general configuration for the given userName through the same
                // repository set used by InsertOrUpdateGeneralConfiguration.
                return new GeneralConfigurationRepository(context, this.mappingEngine, userRepository, applicationSettingsRepository).Get(userName);
            }
        }
    }
}
