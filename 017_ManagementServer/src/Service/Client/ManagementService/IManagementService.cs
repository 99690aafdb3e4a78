/*
 * Declares the client's WCF view of the management service and the duplex callback the client has
 * to implement. SessionMode.Required together with a CallbackContract means the proxy must run
 * over a sessionful duplex binding, and it can only be opened with an IManagementServiceCallback
 * instance that receives calls from the service. Every two-way operation declares ValidationFault,
 * so a validation failure raised by the service reaches the client as a typed fault rather than as
 * a generic error. The session can be opened by any call and is closed by Unsubscribe. Licence
 * changes flow back one-way through UpdateLicense, while GetLicense lets the client ask for the
 * current state at any time.
 */
namespace ManagementServer.Service.Client.ManagementService
{
    using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;

    /// <summary>
    /// The client's view of the management service contract (http://alsanix/managementserver,
    /// IManagementService): a session per client, the licence callback, and the validation fault
    /// every operation may answer with.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://alsanix/managementserver", Name = "IManagementService", SessionMode = System.ServiceModel.SessionMode.Required, CallbackContract = typeof(IManagementServiceCallback))]
    public interface IManagementService
    {
        /// <summary>
        /// None of the operations sets a Name or Action, so each operation's wire name is the
        /// method name and each parameter name names a message part. Renaming either one here
        /// without matching the service breaks the call. The policy is given as a name string, not
        /// one of the long policy ids used elsewhere.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void ActivateClientBackupPolicy(System.Guid agentGuid, string backupPolicyName);

        /// <summary>
        /// ValidationFault from the service arrives as FaultException&lt;ValidationFault&gt;. Other
        /// service errors arrive as an untyped fault, and on this session channel they can leave
        /// the proxy faulted. serialNumber is nullable, so a caller may send no serial at all. The
        /// returned activation has the same type that UpdateLicense later pushes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        LicenseServer.Client.ManagementServerLicenseActivation ActivateLicense(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey);

        /// <summary>
        /// Device operations address the agent by a Guid named agentGuid, whereas the policy and
        /// agent-record operations take a long agentId, so the two identifiers are not
        /// interchangeable. The device is returned after the call rather than the argument being
        /// changed in place.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.AgentDevice AddAgentDevice(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice newAgentDevice);

        /// <summary>
        /// Both arguments are longs, with policyId first and agentId second. Swapping them still
        /// compiles and still serializes, so the order is checked by nobody but the caller. The
        /// group variant below keeps the same policy-first order.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void AddBackupPolicyToAgent(long policyId, long agentId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void AddBackupPolicyToGroup(long policyId, long groupId);

        /// <summary>
        /// Custom selections and their paths travel as database-model entities rather than BLL
        /// types. Their serialized shape therefore follows that model, and a change to those entity
        /// classes changes this contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Database.Model.custom_selection AddCustomSelection(ManagementServer.Database.Model.custom_selection newCustomSelection);

        /// <summary>
        /// The parent selection is named by customSelectionId separately from the path entity. The
        /// path returned is the one the service produced, not the argument passed in.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Database.Model.custom_selection_paths AddCustomSelectionPath(long customSelectionId, ManagementServer.Database.Model.custom_selection_paths path);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Group AddGroup(ManagementServer.Service.BLL.Group groupToAdd);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Role AddRole(ManagementServer.Service.BLL.Role newRole);

        /// <summary>
        /// The password goes through a parameter named encryptedPassword together with a hint.
        /// AuthenticateUser and ChangeUserPassword instead take parameters named simply password.
        /// The created User is returned.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.User AddUser(ManagementServer.Service.BLL.User userToAdd, string encryptedPassword, string passwordHint);

        /// <summary>
        /// The agent parameter here is a Guid named agentId, like the other hypervisor and job
        /// operations, while GetAgentById takes a long named agentId. The returned Guid is of the
        /// same type that DeleteHypervisor and GetVirtualObjects take as hypervisorId.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        System.Guid AddHypervisor(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Virtualization.Hypervisor hypervisor, bool testConnection);

        /// <summary>
        /// Returns a string array, not a bool, so a caller tells success from failure by the
        /// array's content and not by a flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        string[] AuthenticateUser(string userName, string password);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        bool BackupPolicyExists(string policyName);

        /// <summary>
        /// Takes the new hint along with both passwords and reports its outcome as a bool rather
        /// than through a fault alone.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string passwordHint);

        /// <summary>
        /// The device to check is sent whole as an AgentDevice together with the agent's Guid. The
        /// result comes back as a CheckCredentialResult, not a bool like TestCredentials.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.CheckCredentialResult CheckDeviceCredential(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice device);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void CreateAgentNote(ManagementServer.Service.BLL.AgentNote noteToAdd);

        /// <summary>
        /// The policy is sent as a full BackupPolicy2 and nothing is returned. A caller that needs
        /// the stored policy's id has to read it back, for example through GetBackupPolicies.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void CreateBackupPolicy(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void CreateBackupPolicyForAgent(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy, long agentId);

        /// <summary>
        /// Takes the same arguments as CreateBackupPolicyForAgent and differs only in returning the
        /// BackupPolicy2. C# forbids overloads that differ only by return type, and WCF needs
        /// unique operation names, so the variant carries its own name.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupPolicy2 CreateBackupPolicyForAgent2(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy, long agentId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void CreateBackupPolicyForGroup(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy, long groupId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void CreateGroupNote(ManagementServer.Service.BLL.GroupNote noteToAdd);

        /// <summary>
        /// Removes an agent by its long id. The Guid-keyed operations for the same agent have no
        /// delete counterpart in this contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteAgentById(long agentId);

        /// <summary>
        /// Returns an AgentDevice, in the same way as AddAgentDevice and UpdateAgentDevice, even
        /// though the device is being removed.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.AgentDevice DeleteAgentDevice(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice deviceToDelete);

        /// <summary>
        /// Identifies the history entry by the pair agentId and jobId, both longs in that order.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteAgentJobHistory(long agentId, long jobId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteAgentNote(long agentNoteId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteAllCustomSelectionPaths(long customSelectionId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteBackupPolicy(long policyId);

        /// <summary>
        /// Policy comes first and agent second, matching AddBackupPolicyToAgent,
        /// ResetBackupPolicyForAgent and GetBackupPolicyForAgent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteBackupPolicyForAgent(long policyId, long agentId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteBackupPolicyForGroup(long policyId, long groupId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteCustomSelection(long customSelectionId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteCustomSelectionPath(long customSelectionPathId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteGroup(long groupId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteGroupNote(long groupNoteId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteRole(long roleId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteUser(long userId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteHypervisor(System.Guid agentId, System.Guid hypervisorId);

        /// <summary>
        /// Takes the XSP device as a whole object. The result is reported as a CallbackActionResult
        /// rather than through a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.CallbackActionResult EmptyAgentXspDeviceTemporaryFolder(System.Guid agentGuid, ManagementServer.Service.BLL.AgentXspDevice xspDevice);

        /// <summary>
        /// Returns a single JobHistory for the agent, whereas GetAllActiveJobs returns one array
        /// spanning all agents.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.JobHistory GetAgentActiveJob(long agentId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Agent GetAgentById(long agentId);

        /// <summary>
        /// refreshDevicesFromAgent lets the caller choose, per call, whether the list is read again
        /// from the agent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.AgentDevice[] GetAgentDevices(System.Guid agentGuid, bool refreshDevicesFromAgent);

        /// <summary>
        /// The range is two DateTime values whose parameter names ask for UTC. GetJobHistories
        /// takes the same pair for all agents.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.JobHistory[] GetAgentJobHistory(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc);

        /// <summary>
        /// The log's type is chosen by a LogFileType from the Common namespace. includeExceptions
        /// is passed through unchanged as a plain bool.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.JobLog GetAgentJobLog(long agentId, long jobId, ManagementServer.Common.LogFileType logFileType, bool includeExceptions);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.AgentNote GetAgentNote(long agentNoteId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.JobHistory[] GetAllActiveJobs();

        /// <summary>
        /// includeNoteContent is passed per call; GetAgentNote fetches one note by its own id.
        /// GetAllGroupNotes mirrors this pair for groups.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.AgentNote[] GetAllAgentNotes(long agentId, bool includeNoteContent);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Agent[] GetAllAgents();

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.JobHistory[] GetAllAgentsLastJobHistory();

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.GroupNote[] GetAllGroupNotes(long groupId, bool includeNoteContent);

        /// <summary>
        /// Group listing is filtered by a GroupAccessType value sent with the call.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Group[] GetAllGroups(ManagementServer.Service.BLL.GroupAccessType groupsAccessType);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Role[] GetAllRoles();

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.User[] GetAllUsers();

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.User[] GetAllUsersForGroup(long groupId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.ApplicationSettings GetApplicationSettings();

        /// <summary>
        /// The object types arrive as a plain int rather than an enum, so the contract itself
        /// accepts any value and only the service gives it meaning. The same holds for
        /// backupSourceObjectFlags, customSelectionType and deviceType.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupDestinationObject[] GetBackupDestinationObjects(System.Guid agentGuid, string path, int backupDestinationObjectTypes);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupPolicyBasicData[] GetBackupPolicies();

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupPolicyBasicData[] GetBackupPoliciesForGroup(long groupId);

        /// <summary>
        /// categoriesToInclude is sent with every policy read. The ForAgent and ForGroup variants
        /// add the agent or group id in front of it.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupPolicy2 GetBackupPolicy(long policyId, ManagementServer.Service.BLL.BackupPolicyCategory categoriesToInclude);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupPolicy2 GetBackupPolicyForAgent(long policyId, long agentId, ManagementServer.Service.BLL.BackupPolicyCategory categoriesToInclude);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupPolicy2 GetBackupPolicyForGroup(long policyId, long groupId, ManagementServer.Service.BLL.BackupPolicyCategory categoriesToInclude);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupSourceObject[] GetBackupSourceObjects(System.Guid agentGuid, string path, int backupSourceObjectFlags);

        /// <summary>
        /// Returns plain names, which are of the same kind that ActivateClientBackupPolicy takes as
        /// a string.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        string[] GetClientBackupPolicies(System.Guid agentGuid);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Agent[] GetConnectedAgents();

        /// <summary>
        /// Looks up status by user name rather than by the long user id that GetUserById takes.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.StatusObject GetCurrentStatusAndAlertsForUser(string userName);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Database.Model.custom_selection_paths[] GetCustomSelectionPaths(long customSelectionId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Database.Model.custom_selection[] GetCustomSelections(int customSelectionType);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Group GetGroupById(long groupId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.GroupNote GetGroupNote(long groupNoteId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.JobHistory[] GetJobHistories(System.DateTime startDateUtc, System.DateTime endDateUtc);

        /// <summary>
        /// Pulls the current activation on demand. The one-way UpdateLicense callback pushes
        /// changes of the same type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        LicenseServer.Client.ManagementServerLicenseActivation GetLicense();

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.RestoreMedia[] GetRestoreMediaList(System.Guid agentGuid, ManagementServer.Service.BLL.RestoreMedia restoreMedia);

        /// <summary>
        /// The restore media, session name, path and secret key all travel in this one request
        /// message. The result reuses BackupSourceObject, which GetBackupSourceObjects also
        /// returns.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.BackupSourceObject[] GetRestoreObjects(System.Guid agentGuid, ManagementServer.Service.BLL.RestoreMedia media, string sessionName, string path, string secretKey);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Role GetRole(long roleId);

        /// <summary>
        /// Users can be fetched by name here or by long id through GetUserById. Both return the
        /// same User type.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.User GetUser(string userName);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.User GetUserById(long userId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        string GetUserPasswordHint(string userName);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Jobs.Virtualization.Hypervisor[] GetHypervisors(System.Guid agentId);

        /// <summary>
        /// Browsing is hierarchical: parent is a VirtualObject passed back from an earlier result,
        /// and virtualObjectTypes limits which kinds are listed.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Jobs.Virtualization.VirtualObject[] GetVirtualObjects(System.Guid agentId, System.Guid hypervisorId, ManagementServer.Service.BLL.Jobs.Virtualization.VirtualObject parent, ManagementServer.Service.BLL.Jobs.Virtualization.VirtualObjectTypes virtualObjectTypes);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void ResetBackupPolicyForAgent(long policyId, long agentId);

        /// <summary>
        /// Unlike the agent variant, this takes resetSubgroupsAndAgents, which decides whether the
        /// reset reaches below the group itself.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void ResetBackupPolicyForGroup(long policyId, long groupId, bool resetSubgroupsAndAgents);

        /// <summary>
        /// Reports the outcome as a bool rather than as a fault.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        bool RestartBackupService(System.Guid agentGuid);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void SendMessage(System.Guid agentGuid, string message);

        /// <summary>
        /// Starts a job by its string name. StartBackupJob does the same by a long job id on a
        /// Guid-keyed agent.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void StartBackupPolicy(System.Guid agentGuid, string jobName);

        /// <summary>
        /// Returns a long, of the same type that StopJob and GetRunningJob take as jobId.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        long StartRestoreJob(System.Guid agentGuid, ManagementServer.Service.BLL.Jobs.RestoreJob restoreJob);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void StopJob(System.Guid agentGuid, long jobId);

        /// <summary>
        /// A plain request-reply call. No operation sets IsInitiating to false, so any call may
        /// open the session, and the contract does not force Subscribe to come first.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void Subscribe();

        /// <summary>
        /// The password goes in a parameter named encryptedPassword, together with domain and user
        /// name, and the answer is a bool.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        bool TestCredentials(System.Guid agentGuid, string domainName, string userName, string encryptedPassword);

        /// <summary>
        /// Sends a BasePolicySettings object for the given agent and returns a bool.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        bool TestEmailSettings(System.Guid agentGuid, ManagementServer.Service.BLL.BasePolicySettings settings);

        /// <summary>
        /// IsTerminating closes the session once this call's reply arrives. The same proxy cannot
        /// make further calls afterwards, so another session needs a new channel.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(IsTerminating = true)]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void Unsubscribe();

        /// <summary>
        /// Sends the whole Agent object and returns nothing, unlike UpdateGroup, which returns the
        /// group.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateAgent(ManagementServer.Service.BLL.Agent agentToUpdate);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.AgentDevice UpdateAgentDevice(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice updatedDevice);

        /// <summary>
        /// The account travels as its concrete Amazon S3-compatible type from the
        /// CloudStorageAccounts models.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateAmazonS3CompatibleCloudStorageAccount(ManagementServer.Service.BLL.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateApplicationSettings(ManagementServer.Service.BLL.ApplicationSettings updatedSettings);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.ApplicationInformation UpdateBackupClientLicenseKey(System.Guid agentGuid, string licenseKey);

        /// <summary>
        /// applyChangesToGroupsAndAgents decides whether the update spreads beyond the policy
        /// record itself.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateBackupPolicy(ManagementServer.Service.BLL.BackupPolicy2 policy, bool applyChangesToGroupsAndAgents);

        /// <summary>
        /// Here agentId comes before the policy, the reverse of AddBackupPolicyToAgent and
        /// DeleteBackupPolicyForAgent. Swapped long arguments elsewhere compile silently, but here
        /// the types differ and a swap fails to compile.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateBackupPolicyForAgent(long agentId, ManagementServer.Service.BLL.BackupPolicy2 policy);

        /// <summary>
        /// Group id first, then the policy, then a bool that controls whether subgroups and agents
        /// are updated too.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateBackupPolicyForGroup(long groupId, ManagementServer.Service.BLL.BackupPolicy2 policy, bool applyChangesToSubgroupsAndAgents);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateCustomSelection(ManagementServer.Database.Model.custom_selection customSelectionToUpdate);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateCustomSelectionPath(ManagementServer.Database.Model.custom_selection_paths path);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Group UpdateGroup(ManagementServer.Service.BLL.Group groupToUpdate);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateRole(ManagementServer.Service.BLL.Role roleToUpdate);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateUser(ManagementServer.Service.BLL.User userToUpdate);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateHypervisor(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Virtualization.Hypervisor hypervisor);

        /// <summary>
        /// includeUnmanagedJobsIfOnline is a per-call bool, and IsDeviceInUse takes the same flag.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Jobs.Job[] GetJobs(System.Guid agentId, bool includeUnmanagedJobsIfOnline);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        bool IsDeviceInUse(System.Guid agentId, bool includeUnmanagedJobsIfOnline, string deviceName, int deviceType);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Jobs.RestoreJob GetActiveRestoreJob(System.Guid agentId);

        /// <summary>
        /// Returns a long of the same type that GetJob, UpdateJob, DeleteJob and GetRunningJob take
        /// as jobId.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        long AddJob(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Job job);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Jobs.Job GetJob(System.Guid agentId, long jobId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        ManagementServer.Service.BLL.Jobs.RunningJob GetRunningJob(System.Guid agentId, long jobId);

        /// <summary>
        /// The job to update is sent whole. Its id is carried inside the Job object and is not
        /// passed as a separate argument.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void UpdateJob(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Job job);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void DeleteJob(System.Guid agentId, long jobId);

        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void StartBackupJob(System.Guid agentId, long backupJobId);

        /// <summary>
        /// Entity sets are named by plain strings, so the contract checks neither their spelling
        /// nor their existence.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute()]
        [System.ServiceModel.FaultContractAttribute(typeof(ValidationFault))]
        void InvalidateCache(string[] entitySets);
    }

    /// <summary>
    /// The management service tells its subscribed clients when the licence changed.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute]
    public interface IManagementServiceCallback
    {
        /// <summary>
        /// IsOneWay means the service sends this without waiting for a reply, so a failure in the
        /// client's handler is never reported back. This is also why the operation returns void and
        /// declares no fault contract, as WCF allows neither on one-way calls.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void UpdateLicense(LicenseServer.Client.ManagementServerLicenseActivation licenseActivation);
    }
}
