namespace ManagementServer.ManagementService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ManagementServiceClient : System.ServiceModel.DuplexClientBase<ManagementServer.ManagementService.IManagementService>, ManagementServer.ManagementService.IManagementService {
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        public bool TestEmailSettings(System.Guid agentGuid, ManagementServer.ManagementService.BasePolicySettings settings) {
            return base.Channel.TestEmailSettings(agentGuid, settings);
        }
        public void Unsubscribe() {
            base.Channel.Unsubscribe();
        }
        public void UpdateAgent(ManagementServer.ManagementService.Agent agentToUpdate) {
            base.Channel.UpdateAgent(agentToUpdate);
        }
        public ManagementServer.ManagementService.AgentDevice UpdateAgentDevice(System.Guid agentGuid, ManagementServer.ManagementService.AgentDevice updatedDevice) {
            return base.Channel.UpdateAgentDevice(agentGuid, updatedDevice);
        }
        public void UpdateApplicationSettings(ManagementServer.ManagementService.ApplicationSettings updatedSettings) {
            base.Channel.UpdateApplicationSettings(updatedSettings);
        }
        public ManagementServer.ManagementService.ApplicationInformation UpdateBackupClientLicenseKey(System.Guid agentGuid, string licenseKey) {
            return base.Channel.UpdateBackupClientLicenseKey(agentGuid, licenseKey);
        }
        public void UpdateBackupPolicy(ManagementServer.ManagementService.BackupPolicy policy, bool applyChangesToGroupsAndAgents) {
            base.Channel.UpdateBackupPolicy(policy, applyChangesToGroupsAndAgents);
        }
        public void UpdateBackupPolicyForAgent(long agentId, ManagementServer.ManagementService.BackupPolicy policy) {
            base.Channel.UpdateBackupPolicyForAgent(agentId, policy);
        }
        public void UpdateBackupPolicyForGroup(long groupId, ManagementServer.ManagementService.BackupPolicy policy, bool applyChangesToSubgroupsAndAgents) {
            base.Channel.UpdateBackupPolicyForGroup(groupId, policy, applyChangesToSubgroupsAndAgents);
        }
        public void UpdateCustomSelection(ManagementServer.ManagementService.custom_selection customSelectionToUpdate) {
            base.Channel.UpdateCustomSelection(customSelectionToUpdate);
        }
        public void UpdateCustomSelectionPath(ManagementServer.ManagementService.custom_selection_paths path) {
            base.Channel.UpdateCustomSelectionPath(path);
        }
        public ManagementServer.ManagementService.Group1 UpdateGroup(ManagementServer.ManagementService.Group1 groupToUpdate) {
            return base.Channel.UpdateGroup(groupToUpdate);
        }
        public void UpdateRole(ManagementServer.ManagementService.Role1 roleToUpdate) {
            base.Channel.UpdateRole(roleToUpdate);
        }
        public void UpdateUser(ManagementServer.ManagementService.User1 userToUpdate) {
            base.Channel.UpdateUser(userToUpdate);
        }
        public void UpdateHypervisor(System.Guid agentId, ManagementServer.ManagementService.Hypervisor hypervisor) {
            base.Channel.UpdateHypervisor(agentId, hypervisor);
        }
        public ManagementServer.ManagementService.BackupJob[] GetBackupJobs2(System.Guid agentId, bool includeUnmanagedJobsIfOnline) {
            return base.Channel.GetBackupJobs2(agentId, includeUnmanagedJobsIfOnline);
        }
        public ManagementServer.ManagementService.RestoreJob GetActiveRestoreJob(System.Guid agentId) {
            return base.Channel.GetActiveRestoreJob(agentId);
        }
        public long AddJob(System.Guid agentId, ManagementServer.ManagementService.Job job) {
            return base.Channel.AddJob(agentId, job);
        }
        public ManagementServer.ManagementService.Job GetJob(System.Guid agentId, long jobId) {
            return base.Channel.GetJob(agentId, jobId);
        }
        public ManagementServer.ManagementService.RunningJob GetRunningJob(System.Guid agentId, long jobId) {
            return base.Channel.GetRunningJob(agentId, jobId);
        }
        public void UpdateJob(System.Guid agentId, ManagementServer.ManagementService.Job job) {
            base.Channel.UpdateJob(agentId, job);
        }
        public void DeleteJob(System.Guid agentId, long jobId) {
            base.Channel.DeleteJob(agentId, jobId);
        }
        public void StartBackupJob(System.Guid agentId, long backupJobId) {
            base.Channel.StartBackupJob(agentId, backupJobId);
        }
        public void ActivateClientBackupPolicy(System.Guid agentGuid, string backupPolicyName) {
            base.Channel.ActivateClientBackupPolicy(agentGuid, backupPolicyName);
        }
        public ManagementServer.ManagementService.ManagementServerLicenseActivation ActivateLicense(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey) {
            return base.Channel.ActivateLicense(name, companyName, emailAddress, licenseKey, serialNumber, isOfflineActivationKey, offlineActivationKey);
        }
        public ManagementServer.ManagementService.AgentDevice AddAgentDevice(System.Guid agentGuid, ManagementServer.ManagementService.AgentDevice newAgentDevice) {
            return base.Channel.AddAgentDevice(agentGuid, newAgentDevice);
        }
        public void AddBackupPolicyToAgent(long policyId, long agentId) {
            base.Channel.AddBackupPolicyToAgent(policyId, agentId);
        }
        public void AddBackupPolicyToGroup(long policyId, long groupId) {
            base.Channel.AddBackupPolicyToGroup(policyId, groupId);
        }
        public ManagementServer.ManagementService.custom_selection AddCustomSelection(ManagementServer.ManagementService.custom_selection newCustomSelection) {
            return base.Channel.AddCustomSelection(newCustomSelection);
        }
        public ManagementServer.ManagementService.custom_selection_paths AddCustomSelectionPath(long customSelectionId, ManagementServer.ManagementService.custom_selection_paths path) {
            return base.Channel.AddCustomSelectionPath(customSelectionId, path);
        }
        public ManagementServer.ManagementService.Group1 AddGroup(ManagementServer.ManagementService.Group1 groupToAdd) {
            return base.Channel.AddGroup(groupToAdd);
        }
        public ManagementServer.ManagementService.Role1 AddRole(ManagementServer.ManagementService.Role1 newRole) {
            return base.Channel.AddRole(newRole);
        }
        public ManagementServer.ManagementService.User1 AddUser(ManagementServer.ManagementService.User1 userToAdd, string encryptedPassword, string passwordHint) {
            return base.Channel.AddUser(userToAdd, encryptedPassword, passwordHint);
        }
        public System.Guid AddHypervisor(System.Guid agentId, ManagementServer.ManagementService.Hypervisor hypervisor, bool testConnection) {
            return base.Channel.AddHypervisor(agentId, hypervisor, testConnection);
        }
        public string[] AuthenticateUser(string userName, string password) {
            return base.Channel.AuthenticateUser(userName, password);
        }
        public bool BackupPolicyExists(string policyName) {
            return base.Channel.BackupPolicyExists(policyName);
        }
        public bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string passwordHint) {
            return base.Channel.ChangeUserPassword(userName, oldPassword, newPassword, passwordHint);
        }
        public ManagementServer.ManagementService.CheckCredentialResult CheckDeviceCredential(System.Guid agentGuid, ManagementServer.ManagementService.AgentDevice device) {
            return base.Channel.CheckDeviceCredential(agentGuid, device);
        }
        public void CreateAgentNote(ManagementServer.ManagementService.AgentNote noteToAdd) {
            base.Channel.CreateAgentNote(noteToAdd);
        }
        public void CreateBackupPolicy(ManagementServer.ManagementService.BackupPolicy newBackupPolicy) {
            base.Channel.CreateBackupPolicy(newBackupPolicy);
        }
        public void CreateBackupPolicyForAgent(ManagementServer.ManagementService.BackupPolicy newBackupPolicy, long agentId) {
            base.Channel.CreateBackupPolicyForAgent(newBackupPolicy, agentId);
        }
        public void CreateBackupPolicyForGroup(ManagementServer.ManagementService.BackupPolicy newBackupPolicy, long groupId) {
            base.Channel.CreateBackupPolicyForGroup(newBackupPolicy, groupId);
        }
        public void CreateGroupNote(ManagementServer.ManagementService.GroupNote noteToAdd) {
            base.Channel.CreateGroupNote(noteToAdd);
        }
        public void DeleteAgentById(long agentId) {
            base.Channel.DeleteAgentById(agentId);
        }
        public ManagementServer.ManagementService.AgentDevice DeleteAgentDevice(System.Guid agentGuid, ManagementServer.ManagementService.AgentDevice deviceToDelete) {
            return base.Channel.DeleteAgentDevice(agentGuid, deviceToDelete);
        }
        public void DeleteAgentJobHistory(long agentId, long jobId) {
            base.Channel.DeleteAgentJobHistory(agentId, jobId);
        }
        public void DeleteAgentNote(long agentNoteId) {
            base.Channel.DeleteAgentNote(agentNoteId);
        }
        public void DeleteAllCustomSelectionPaths(long customSelectionId) {
            base.Channel.DeleteAllCustomSelectionPaths(customSelectionId);
        }
        public void DeleteBackupPolicy(long policyId) {
            base.Channel.DeleteBackupPolicy(policyId);
        }
        public void DeleteBackupPolicyForAgent(long policyId, long agentId) {
            base.Channel.DeleteBackupPolicyForAgent(policyId, agentId);
        }
        public void DeleteBackupPolicyForGroup(long policyId, long groupId) {
            base.Channel.DeleteBackupPolicyForGroup(policyId, groupId);
        }
        public void DeleteCustomSelection(long customSelectionId) {
            base.Channel.DeleteCustomSelection(customSelectionId);
        }
        public void DeleteCustomSelectionPath(long customSelectionPathId) {
            base.Channel.DeleteCustomSelectionPath(customSelectionPathId);
        }
        public void DeleteGroup(long groupId) {
            base.Channel.DeleteGroup(groupId);
        }
        public void DeleteGroupNote(long groupNoteId) {
            base.Channel.DeleteGroupNote(groupNoteId);
        }
        public void DeleteRole(long roleId) {
            base.Channel.DeleteRole(roleId);
        }
        public void DeleteUser(long userId) {
            base.Channel.DeleteUser(userId);
        }
        public void DeleteHypervisor(System.Guid agentId, System.Guid hypervisorId) {
            base.Channel.DeleteHypervisor(agentId, hypervisorId);
        }
        public ManagementServer.ManagementService.CallbackActionResult EmptyAgentXspDeviceTemporaryFolder(System.Guid agentGuid, ManagementServer.ManagementService.AgentXspDevice xspDevice) {
            return base.Channel.EmptyAgentXspDeviceTemporaryFolder(agentGuid, xspDevice);
        }
        public ManagementServer.ManagementService.JobHistory GetAgentActiveJob(long agentId) {
            return base.Channel.GetAgentActiveJob(agentId);
        }
        public ManagementServer.ManagementService.Agent GetAgentById(long agentId) {
            return base.Channel.GetAgentById(agentId);
        }
        public ManagementServer.ManagementService.AgentDevice[] GetAgentDevices(System.Guid agentGuid, bool refreshDevicesFromAgent) {
            return base.Channel.GetAgentDevices(agentGuid, refreshDevicesFromAgent);
        }
        public ManagementServer.ManagementService.JobHistory[] GetAgentJobHistory(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc) {
            return base.Channel.GetAgentJobHistory(agentId, startDateUtc, endDateUtc);
        }
        public ManagementServer.ManagementService.JobXmlLog GetAgentJobLog(long agentId, long jobId, ManagementServer.ManagementService.LogFileType logFileType) {
            return base.Channel.GetAgentJobLog(agentId, jobId, logFileType);
        }
        public ManagementServer.ManagementService.AgentNote GetAgentNote(long agentNoteId) {
            return base.Channel.GetAgentNote(agentNoteId);
        }
        public ManagementServer.ManagementService.JobHistory[] GetAllActiveJobs() {
            return base.Channel.GetAllActiveJobs();
        }
        public ManagementServer.ManagementService.AgentNote[] GetAllAgentNotes(long agentId, bool includeNoteContent) {
            return base.Channel.GetAllAgentNotes(agentId, includeNoteContent);
        }
        public ManagementServer.ManagementService.Agent[] GetAllAgents() {
            return base.Channel.GetAllAgents();
        }
        public ManagementServer.ManagementService.JobHistory[] GetAllAgentsLastJobHistory() {
            return base.Channel.GetAllAgentsLastJobHistory();
        }
        public ManagementServer.ManagementService.GroupNote[] GetAllGroupNotes(long groupId, bool includeNoteContent) {
            return base.Channel.GetAllGroupNotes(groupId, includeNoteContent);
        }
        public ManagementServer.ManagementService.Group1[] GetAllGroups(ManagementServer.ManagementService.GroupAccessType groupsAccessType) {
            return base.Channel.GetAllGroups(groupsAccessType);
        }
        public ManagementServer.ManagementService.Role1[] GetAllRoles() {
            return base.Channel.GetAllRoles();
        }
        public ManagementServer.ManagementService.User1[] GetAllUsers() {
            return base.Channel.GetAllUsers();
        }
        public ManagementServer.ManagementService.User1[] GetAllUsersForGroup(long groupId) {
            return base.Channel.GetAllUsersForGroup(groupId);
        }
        public ManagementServer.ManagementService.ApplicationSettings GetApplicationSettings() {
            return base.Channel.GetApplicationSettings();
        }
        public ManagementServer.ManagementService.BackupDestinationObject[] GetBackupDestinationObjects(System.Guid agentGuid, string path, int backupDestinationObjectTypes) {
            return base.Channel.GetBackupDestinationObjects(agentGuid, path, backupDestinationObjectTypes);
        }
        public ManagementServer.ManagementService.BackupPolicyBasicData[] GetBackupPolicies() {
            return base.Channel.GetBackupPolicies();
        }
        public ManagementServer.ManagementService.BackupPolicyBasicData[] GetBackupPoliciesForGroup(long groupId) {
            return base.Channel.GetBackupPoliciesForGroup(groupId);
        }
        public ManagementServer.ManagementService.BackupPolicy GetBackupPolicy(long policyId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude) {
            return base.Channel.GetBackupPolicy(policyId, categoriesToInclude);
        }
        public ManagementServer.ManagementService.BackupPolicy GetBackupPolicyForAgent(long policyId, long agentId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude) {
            return base.Channel.GetBackupPolicyForAgent(policyId, agentId, categoriesToInclude);
        }
        public ManagementServer.ManagementService.BackupPolicy GetBackupPolicyForGroup(long policyId, long groupId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude) {
            return base.Channel.GetBackupPolicyForGroup(policyId, groupId, categoriesToInclude);
        }
        public ManagementServer.ManagementService.BackupSourceObject[] GetBackupSourceObjects(System.Guid agentGuid, string path, int backupSourceObjectFlags) {
            return base.Channel.GetBackupSourceObjects(agentGuid, path, backupSourceObjectFlags);
        }
        public string[] GetClientBackupPolicies(System.Guid agentGuid) {
            return base.Channel.GetClientBackupPolicies(agentGuid);
        }
        public ManagementServer.ManagementService.Agent[] GetConnectedAgents() {
            return base.Channel.GetConnectedAgents();
        }
        public ManagementServer.ManagementService.StatusObject GetCurrentStatusAndAlertsForUser(string userName) {
            return base.Channel.GetCurrentStatusAndAlertsForUser(userName);
        }
        public ManagementServer.ManagementService.custom_selection_paths[] GetCustomSelectionPaths(long customSelectionId) {
            return base.Channel.GetCustomSelectionPaths(customSelectionId);
        }
        public ManagementServer.ManagementService.custom_selection[] GetCustomSelections(int customSelectionType) {
            return base.Channel.GetCustomSelections(customSelectionType);
        }
        public ManagementServer.ManagementService.Group1 GetGroupById(long groupId) {
            return base.Channel.GetGroupById(groupId);
        }
        public ManagementServer.ManagementService.GroupNote GetGroupNote(long groupNoteId) {
            return base.Channel.GetGroupNote(groupNoteId);
        }
        public ManagementServer.ManagementService.JobHistory[] GetJobHistories(System.DateTime startDateUtc, System.DateTime endDateUtc) {
            return base.Channel.GetJobHistories(startDateUtc, endDateUtc);
        }
        public ManagementServer.ManagementService.ManagementServerLicenseActivation GetLicense() {
            return base.Channel.GetLicense();
        }
        public ManagementServer.ManagementService.RestoreMedia[] GetRestoreMediaList(System.Guid agentGuid, ManagementServer.ManagementService.RestoreMedia restoreMedia) {
            return base.Channel.GetRestoreMediaList(agentGuid, restoreMedia);
        }
        public ManagementServer.ManagementService.BackupSourceObject[] GetRestoreObjects(System.Guid agentGuid, ManagementServer.ManagementService.RestoreMedia media, string sessionName, string path, string secretKey) {
            return base.Channel.GetRestoreObjects(agentGuid, media, sessionName, path, secretKey);
        }
        public ManagementServer.ManagementService.Role1 GetRole(long roleId) {
            return base.Channel.GetRole(roleId);
        }
        public ManagementServer.ManagementService.User1 GetUser(string userName) {
            return base.Channel.GetUser(userName);
        }
        public ManagementServer.ManagementService.User1 GetUserById(long userId) {
            return base.Channel.GetUserById(userId);
        }
        public string GetUserPasswordHint(string userName) {
            return base.Channel.GetUserPasswordHint(userName);
        }
        public ManagementServer.ManagementService.Hypervisor[] GetHypervisors(System.Guid agentId) {
            return base.Channel.GetHypervisors(agentId);
        }
        public ManagementServer.ManagementService.VirtualObject[] GetVirtualObjects(System.Guid agentId, System.Guid hypervisorId, ManagementServer.ManagementService.VirtualObject parent, ManagementServer.ManagementService.VirtualObjectTypes virtualObjectTypes) {
            return base.Channel.GetVirtualObjects(agentId, hypervisorId, parent, virtualObjectTypes);
        }
        public void ResetBackupPolicyForAgent(long policyId, long agentId) {
            base.Channel.ResetBackupPolicyForAgent(policyId, agentId);
        }
        public void ResetBackupPolicyForGroup(long policyId, long groupId, bool resetSubgroupsAndAgents) {
            base.Channel.ResetBackupPolicyForGroup(policyId, groupId, resetSubgroupsAndAgents);
        }
        public bool RestartBackupService(System.Guid agentGuid) {
            return base.Channel.RestartBackupService(agentGuid);
        }
        public void SendMessage(System.Guid agentGuid, string message) {
            base.Channel.SendMessage(agentGuid, message);
        }
        public void StartBackupPolicy(System.Guid agentGuid, string jobName) {
            base.Channel.StartBackupPolicy(agentGuid, jobName);
        }
        public long StartRestoreJob(System.Guid agentGuid, ManagementServer.ManagementService.RestoreJob restoreJob) {
            return base.Channel.StartRestoreJob(agentGuid, restoreJob);
        }
        public void StopJob(System.Guid agentGuid, long jobId) {
            base.Channel.StopJob(agentGuid, jobId);
        }
        public void Subscribe() {
            base.Channel.Subscribe();
        }
        public bool TestCredentials(System.Guid agentGuid, string domainName, string userName, string encryptedPassword) {
            return base.Channel.TestCredentials(agentGuid, domainName, userName, encryptedPassword);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BackupPolicyCategory", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.FlagsAttribute()]
    public enum BackupPolicyCategory : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BasicData = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Selections = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Device = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Settings = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Schedule = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CustomSelection = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        All = 6,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BackupSourceObjectType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum BackupSourceObjectType : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        File = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Folder = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PluginFolder = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Plugin = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BackupType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum BackupType : byte {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Full = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Incremental = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Differential = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Snapshot = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BackupWriteMode", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum BackupWriteMode : byte {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Append = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OverWrite = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DaysOfWeek", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.FlagsAttribute()]
    public enum DaysOfWeek : byte {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Sunday = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Monday = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Tuesday = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Wednesday = 8,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Thursday = 16,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Friday = 32,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Saturday = 64,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EncryptionType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum EncryptionType : byte {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AES128 = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AES192 = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AES256 = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ExcludeAttributes", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.FlagsAttribute()]
    public enum ExcludeAttributes : byte {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReadOnly = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hidden = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        System = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupAccessType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum GroupAccessType : int {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccessibleGroups = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccessibleGroupsAndParentOfAccesibleGroupsRoots = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccessibleGroupsCompleteHierarchy = 2,
    }
}
