namespace ManagementServer.ManagementService {
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IManagementServiceCallback {
        
        [OperationContractAttribute(Action="http://alsanix/managementserver/IManagementService/UpdateLicense", IsOneWay=true)]
        void UpdateLicense(ManagementServerLicenseActivation licenseActivation);
        
        [OperationContractAttribute(Action="http://alsanix/managementserver/IManagementService/OnAgentConnected", IsOneWay=true)]
        void OnAgentConnected(long agentId);
        
        [OperationContractAttribute(Action="http://alsanix/managementserver/IManagementService/OnAgentDisconnected", IsOneWay=true)]
        void OnAgentDisconnected(long agentId);
    }
    
    public interface IManagementServiceClient : ICommunicationObject {
        
        event System.EventHandler<ActivateLicenseCompletedEventArgs> ActivateLicenseCompleted;
        
        event System.EventHandler<AddAgentDeviceCompletedEventArgs> AddAgentDeviceCompleted;
        
        event System.EventHandler<AddCustomSelectionCompletedEventArgs> AddCustomSelectionCompleted;
        
        event System.EventHandler<AddCustomSelectionPathCompletedEventArgs> AddCustomSelectionPathCompleted;
        
        event System.EventHandler<AddGroupCompletedEventArgs> AddGroupCompleted;
        
        event System.EventHandler<AddHypervisorCompletedEventArgs> AddHypervisorCompleted;
        
        event System.EventHandler<AddJobCompletedEventArgs> AddJobCompleted;
        
        event System.EventHandler<AddRoleCompletedEventArgs> AddRoleCompleted;
        
        event System.EventHandler<AddUserCompletedEventArgs> AddUserCompleted;
        
        event System.EventHandler<AuthenticateUserCompletedEventArgs> AuthenticateUserCompleted;
        
        event System.EventHandler<BackupPolicyExistsCompletedEventArgs> BackupPolicyExistsCompleted;
        
        event System.EventHandler<ChangeUserPasswordCompletedEventArgs> ChangeUserPasswordCompleted;
        
        event System.EventHandler<CheckDeviceCredentialCompletedEventArgs> CheckDeviceCredentialCompleted;
        
        event System.EventHandler<DeleteAgentDeviceCompletedEventArgs> DeleteAgentDeviceCompleted;
        
        event System.EventHandler<EmptyAgentXspDeviceTemporaryFolderCompletedEventArgs> EmptyAgentXspDeviceTemporaryFolderCompleted;
        
        event System.EventHandler<GetActiveRestoreJobCompletedEventArgs> GetActiveRestoreJobCompleted;
        
        event System.EventHandler<GetAgentActiveJobCompletedEventArgs> GetAgentActiveJobCompleted;
        
        event System.EventHandler<GetAgentByIdCompletedEventArgs> GetAgentByIdCompleted;
        
        event System.EventHandler<GetAgentDevicesCompletedEventArgs> GetAgentDevicesCompleted;
        
        event System.EventHandler<GetAgentJobHistoryCompletedEventArgs> GetAgentJobHistoryCompleted;
        
        event System.EventHandler<GetAgentJobLogCompletedEventArgs> GetAgentJobLogCompleted;
        
        event System.EventHandler<GetAgentNoteCompletedEventArgs> GetAgentNoteCompleted;
        
        event System.EventHandler<GetAllActiveJobsCompletedEventArgs> GetAllActiveJobsCompleted;
        
        event System.EventHandler<GetAllAgentNotesCompletedEventArgs> GetAllAgentNotesCompleted;
        
        event System.EventHandler<GetAllAgentsCompletedEventArgs> GetAllAgentsCompleted;
        
        event System.EventHandler<GetAllAgentsLastJobHistoryCompletedEventArgs> GetAllAgentsLastJobHistoryCompleted;
        
        event System.EventHandler<GetAllGroupNotesCompletedEventArgs> GetAllGroupNotesCompleted;
        
        event System.EventHandler<GetAllGroupsCompletedEventArgs> GetAllGroupsCompleted;
        
        event System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted;
        
        event System.EventHandler<GetAllUsersCompletedEventArgs> GetAllUsersCompleted;
        
        event System.EventHandler<GetAllUsersForGroupCompletedEventArgs> GetAllUsersForGroupCompleted;
        
        event System.EventHandler<GetApplicationSettingsCompletedEventArgs> GetApplicationSettingsCompleted;
        
        event System.EventHandler<GetBackupDestinationObjectsCompletedEventArgs> GetBackupDestinationObjectsCompleted;
        
        event System.EventHandler<GetBackupJobs2CompletedEventArgs> GetBackupJobs2Completed;
        
        event System.EventHandler<GetBackupPoliciesCompletedEventArgs> GetBackupPoliciesCompleted;
        
        event System.EventHandler<GetBackupPoliciesForGroupCompletedEventArgs> GetBackupPoliciesForGroupCompleted;
        
        event System.EventHandler<GetBackupPolicyCompletedEventArgs> GetBackupPolicyCompleted;
        
        event System.EventHandler<GetBackupPolicyForAgentCompletedEventArgs> GetBackupPolicyForAgentCompleted;
        
        event System.EventHandler<GetBackupPolicyForGroupCompletedEventArgs> GetBackupPolicyForGroupCompleted;
        
        event System.EventHandler<GetBackupSourceObjectsCompletedEventArgs> GetBackupSourceObjectsCompleted;
        
        event System.EventHandler<GetClientBackupPoliciesCompletedEventArgs> GetClientBackupPoliciesCompleted;
        
        event System.EventHandler<GetConnectedAgentsCompletedEventArgs> GetConnectedAgentsCompleted;
        
        event System.EventHandler<GetCurrentStatusAndAlertsForUserCompletedEventArgs> GetCurrentStatusAndAlertsForUserCompleted;
        
        event System.EventHandler<GetCustomSelectionPathsCompletedEventArgs> GetCustomSelectionPathsCompleted;
        
        event System.EventHandler<GetCustomSelectionsCompletedEventArgs> GetCustomSelectionsCompleted;
        
        event System.EventHandler<GetGroupByIdCompletedEventArgs> GetGroupByIdCompleted;
        
        event System.EventHandler<GetGroupNoteCompletedEventArgs> GetGroupNoteCompleted;
        
        event System.EventHandler<GetHypervisorsCompletedEventArgs> GetHypervisorsCompleted;
        
        event System.EventHandler<GetJobCompletedEventArgs> GetJobCompleted;
        
        event System.EventHandler<GetJobHistoriesCompletedEventArgs> GetJobHistoriesCompleted;
        
        event System.EventHandler<GetLicenseCompletedEventArgs> GetLicenseCompleted;
        
        event System.EventHandler<GetRestoreMediaListCompletedEventArgs> GetRestoreMediaListCompleted;
        
        event System.EventHandler<GetRestoreObjectsCompletedEventArgs> GetRestoreObjectsCompleted;
        
        event System.EventHandler<GetRoleCompletedEventArgs> GetRoleCompleted;
        
        event System.EventHandler<GetRunningJobCompletedEventArgs> GetRunningJobCompleted;
        
        event System.EventHandler<GetUserByIdCompletedEventArgs> GetUserByIdCompleted;
        
        event System.EventHandler<GetUserCompletedEventArgs> GetUserCompleted;
        
        event System.EventHandler<GetUserPasswordHintCompletedEventArgs> GetUserPasswordHintCompleted;
        
        event System.EventHandler<GetVirtualObjectsCompletedEventArgs> GetVirtualObjectsCompleted;
        
        event System.EventHandler<OnAgentConnectedReceivedEventArgs> OnAgentConnectedReceived;
        
        event System.EventHandler<OnAgentDisconnectedReceivedEventArgs> OnAgentDisconnectedReceived;
        
        event System.EventHandler<RestartBackupServiceCompletedEventArgs> RestartBackupServiceCompleted;
        
        event System.EventHandler<StartRestoreJobCompletedEventArgs> StartRestoreJobCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ActivateClientBackupPolicyCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddBackupPolicyToAgentCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddBackupPolicyToGroupCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateAgentNoteCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateBackupPolicyCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateBackupPolicyForAgentCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateBackupPolicyForGroupCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateGroupNoteCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAgentByIdCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAgentJobHistoryCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAgentNoteCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAllCustomSelectionPathsCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteBackupPolicyCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteBackupPolicyForAgentCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteBackupPolicyForGroupCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteCustomSelectionCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteCustomSelectionPathCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteGroupCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteGroupNoteCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteHypervisorCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteJobCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteRoleCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteUserCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetBackupPolicyForAgentCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetBackupPolicyForGroupCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SendMessageCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StartBackupJobCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StartBackupPolicyCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StopJobCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SubscribeCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UnsubscribeCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateAgentCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateApplicationSettingsCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateBackupPolicyCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateBackupPolicyForAgentCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateBackupPolicyForGroupCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateCustomSelectionCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateCustomSelectionPathCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateHypervisorCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateJobCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateRoleCompleted;
        
        event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateUserCompleted;
        
        event System.EventHandler<TestCredentialsCompletedEventArgs> TestCredentialsCompleted;
        
        event System.EventHandler<TestEmailSettingsCompletedEventArgs> TestEmailSettingsCompleted;
        
        event System.EventHandler<UpdateAgentDeviceCompletedEventArgs> UpdateAgentDeviceCompleted;
        
        event System.EventHandler<UpdateBackupClientLicenseKeyCompletedEventArgs> UpdateBackupClientLicenseKeyCompleted;
        
        event System.EventHandler<UpdateGroupCompletedEventArgs> UpdateGroupCompleted;
        
        event System.EventHandler<UpdateLicenseReceivedEventArgs> UpdateLicenseReceived;
        
        void ActivateClientBackupPolicyAsync(System.Guid agentGuid, string backupPolicyName);
        
        void ActivateClientBackupPolicyAsync(System.Guid agentGuid, string backupPolicyName, object userState);
        
        void ActivateLicenseAsync(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey);
        
        void ActivateLicenseAsync(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey, object userState);
        
        void AddAgentDeviceAsync(System.Guid agentGuid, AgentDevice newAgentDevice);
        
        void AddAgentDeviceAsync(System.Guid agentGuid, AgentDevice newAgentDevice, object userState);
        
        void AddBackupPolicyToAgentAsync(long policyId, long agentId);
        
        void AddBackupPolicyToAgentAsync(long policyId, long agentId, object userState);
        
        void AddBackupPolicyToGroupAsync(long policyId, long groupId);
        
        void AddBackupPolicyToGroupAsync(long policyId, long groupId, object userState);
        
        void AddCustomSelectionAsync(custom_selection newCustomSelection);
        
        void AddCustomSelectionAsync(custom_selection newCustomSelection, object userState);
        
        void AddCustomSelectionPathAsync(long customSelectionId, custom_selection_paths path);
        
        void AddCustomSelectionPathAsync(long customSelectionId, custom_selection_paths path, object userState);
        
        void AddGroupAsync(Group1 groupToAdd);
        
        void AddGroupAsync(Group1 groupToAdd, object userState);
        
        void AddHypervisorAsync(System.Guid agentId, Hypervisor hypervisor, bool testConnection);
        
        void AddHypervisorAsync(System.Guid agentId, Hypervisor hypervisor, bool testConnection, object userState);
        
        void AddJobAsync(System.Guid agentId, Job job);
        
        void AddJobAsync(System.Guid agentId, Job job, object userState);
        
        void AddRoleAsync(Role1 newRole);
        
        void AddRoleAsync(Role1 newRole, object userState);
        
        void AddUserAsync(User1 userToAdd, string encryptedPassword, string passwordHint);
        
        void AddUserAsync(User1 userToAdd, string encryptedPassword, string passwordHint, object userState);
        
        void AuthenticateUserAsync(string userName, string password);
        
        void AuthenticateUserAsync(string userName, string password, object userState);
        
        void BackupPolicyExistsAsync(string policyName);
        
        void BackupPolicyExistsAsync(string policyName, object userState);
        
        void ChangeUserPasswordAsync(string userName, string oldPassword, string newPassword, string passwordHint);
        
        void ChangeUserPasswordAsync(string userName, string oldPassword, string newPassword, string passwordHint, object userState);
        
        void CheckDeviceCredentialAsync(System.Guid agentGuid, AgentDevice device);
        
        void CheckDeviceCredentialAsync(System.Guid agentGuid, AgentDevice device, object userState);
        
        void CloseAsync();
        
        void CloseAsync(object userState);
        
        void CreateAgentNoteAsync(AgentNote noteToAdd);
        
        void CreateAgentNoteAsync(AgentNote noteToAdd, object userState);
        
        void CreateBackupPolicyAsync(BackupPolicy newBackupPolicy);
        
        void CreateBackupPolicyAsync(BackupPolicy newBackupPolicy, object userState);
        
        void CreateBackupPolicyForAgentAsync(BackupPolicy newBackupPolicy, long agentId);
        
        void CreateBackupPolicyForAgentAsync(BackupPolicy newBackupPolicy, long agentId, object userState);
        
        void CreateBackupPolicyForGroupAsync(BackupPolicy newBackupPolicy, long groupId);
        
        void CreateBackupPolicyForGroupAsync(BackupPolicy newBackupPolicy, long groupId, object userState);
        
        void CreateGroupNoteAsync(GroupNote noteToAdd);
        
        void CreateGroupNoteAsync(GroupNote noteToAdd, object userState);
        
        void DeleteAgentByIdAsync(long agentId);
        
        void DeleteAgentByIdAsync(long agentId, object userState);
        
        void DeleteAgentDeviceAsync(System.Guid agentGuid, AgentDevice deviceToDelete);
        
        void DeleteAgentDeviceAsync(System.Guid agentGuid, AgentDevice deviceToDelete, object userState);
        
        void DeleteAgentJobHistoryAsync(long agentId, long jobId);
        
        void DeleteAgentJobHistoryAsync(long agentId, long jobId, object userState);
        
        void DeleteAgentNoteAsync(long agentNoteId);
        
        void DeleteAgentNoteAsync(long agentNoteId, object userState);
        
        void DeleteAllCustomSelectionPathsAsync(long customSelectionId);
        
        void DeleteAllCustomSelectionPathsAsync(long customSelectionId, object userState);
        
        void DeleteBackupPolicyAsync(long policyId);
        
        void DeleteBackupPolicyAsync(long policyId, object userState);
        
        void DeleteBackupPolicyForAgentAsync(long policyId, long agentId);
        
        void DeleteBackupPolicyForAgentAsync(long policyId, long agentId, object userState);
        
        void DeleteBackupPolicyForGroupAsync(long policyId, long groupId);
        
        void DeleteBackupPolicyForGroupAsync(long policyId, long groupId, object userState);
        
        void DeleteCustomSelectionAsync(long customSelectionId);
        
        void DeleteCustomSelectionAsync(long customSelectionId, object userState);
        
        void DeleteCustomSelectionPathAsync(long customSelectionPathId);
        
        void DeleteCustomSelectionPathAsync(long customSelectionPathId, object userState);
        
        void DeleteGroupAsync(long groupId);
        
        void DeleteGroupAsync(long groupId, object userState);
        
        void DeleteGroupNoteAsync(long groupNoteId);
        
        void DeleteGroupNoteAsync(long groupNoteId, object userState);
        
        void DeleteHypervisorAsync(System.Guid agentId, System.Guid hypervisorId);
        
        void DeleteHypervisorAsync(System.Guid agentId, System.Guid hypervisorId, object userState);
        
        void DeleteJobAsync(System.Guid agentId, long jobId);
        
        void DeleteJobAsync(System.Guid agentId, long jobId, object userState);
        
        void DeleteRoleAsync(long roleId);
        
        void DeleteRoleAsync(long roleId, object userState);
        
        void DeleteUserAsync(long userId);
        
        void DeleteUserAsync(long userId, object userState);
        
        void EmptyAgentXspDeviceTemporaryFolderAsync(System.Guid agentGuid, AgentXspDevice xspDevice);
        
        void EmptyAgentXspDeviceTemporaryFolderAsync(System.Guid agentGuid, AgentXspDevice xspDevice, object userState);
        
        void GetActiveRestoreJobAsync(System.Guid agentId);
        
        void GetActiveRestoreJobAsync(System.Guid agentId, object userState);
        
        void GetAgentActiveJobAsync(long agentId);
        
        void GetAgentActiveJobAsync(long agentId, object userState);
        
        void GetAgentByIdAsync(long agentId);
        
        void GetAgentByIdAsync(long agentId, object userState);
        
        void GetAgentDevicesAsync(System.Guid agentGuid, bool refreshDevicesFromAgent);
        
        void GetAgentDevicesAsync(System.Guid agentGuid, bool refreshDevicesFromAgent, object userState);
        
        void GetAgentJobHistoryAsync(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc);
        
        void GetAgentJobHistoryAsync(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc, object userState);
        
        void GetAgentJobLogAsync(long agentId, long jobId, LogFileType logFileType);
        
        void GetAgentJobLogAsync(long agentId, long jobId, LogFileType logFileType, object userState);
        
        void GetAgentNoteAsync(long agentNoteId);
        
        void GetAgentNoteAsync(long agentNoteId, object userState);
        
        void GetAllActiveJobsAsync();
        
        void GetAllActiveJobsAsync(object userState);
        
        void GetAllAgentNotesAsync(long agentId, bool includeNoteContent);
        
        void GetAllAgentNotesAsync(long agentId, bool includeNoteContent, object userState);
        
        void GetAllAgentsAsync();
        
        void GetAllAgentsAsync(object userState);
        
        void GetAllAgentsLastJobHistoryAsync();
        
        void GetAllAgentsLastJobHistoryAsync(object userState);
        
        void GetAllGroupNotesAsync(long groupId, bool includeNoteContent);
        
        void GetAllGroupNotesAsync(long groupId, bool includeNoteContent, object userState);
        
        void GetAllGroupsAsync(GroupAccessType groupsAccessType);
        
        void GetAllGroupsAsync(GroupAccessType groupsAccessType, object userState);
        
        void GetAllRolesAsync();
        
        void GetAllRolesAsync(object userState);
        
        void GetAllUsersAsync();
        
        void GetAllUsersAsync(object userState);
        
        void GetAllUsersForGroupAsync(long groupId);
        
        void GetAllUsersForGroupAsync(long groupId, object userState);
        
        void GetApplicationSettingsAsync();
        
        void GetApplicationSettingsAsync(object userState);
        
        void GetBackupDestinationObjectsAsync(System.Guid agentGuid, string path, int backupDestinationObjectTypes);
        
        void GetBackupDestinationObjectsAsync(System.Guid agentGuid, string path, int backupDestinationObjectTypes, object userState);
        
        void GetBackupJobs2Async(System.Guid agentId, bool includeUnmanagedJobsIfOnline);
        
        void GetBackupJobs2Async(System.Guid agentId, bool includeUnmanagedJobsIfOnline, object userState);
        
        void GetBackupPoliciesAsync();
        
        void GetBackupPoliciesAsync(object userState);
        
        void GetBackupPoliciesForGroupAsync(long groupId);
        
        void GetBackupPoliciesForGroupAsync(long groupId, object userState);
        
        void GetBackupPolicyAsync(long policyId, BackupPolicyCategory categoriesToInclude);
        
        void GetBackupPolicyAsync(long policyId, BackupPolicyCategory categoriesToInclude, object userState);
        
        void GetBackupPolicyForAgentAsync(long policyId, long agentId, BackupPolicyCategory categoriesToInclude);
        
        void GetBackupPolicyForAgentAsync(long policyId, long agentId, BackupPolicyCategory categoriesToInclude, object userState);
        
        void GetBackupPolicyForGroupAsync(long policyId, long groupId, BackupPolicyCategory categoriesToInclude);
        
        void GetBackupPolicyForGroupAsync(long policyId, long groupId, BackupPolicyCategory categoriesToInclude, object userState);
        
        void GetBackupSourceObjectsAsync(System.Guid agentGuid, string path, int backupSourceObjectFlags);
        
        void GetBackupSourceObjectsAsync(System.Guid agentGuid, string path, int backupSourceObjectFlags, object userState);
        
        void GetClientBackupPoliciesAsync(System.Guid agentGuid);
        
        void GetClientBackupPoliciesAsync(System.Guid agentGuid, object userState);
        
        void GetConnectedAgentsAsync();
        
        void GetConnectedAgentsAsync(object userState);
        
        void GetCurrentStatusAndAlertsForUserAsync(string userName);
        
        void GetCurrentStatusAndAlertsForUserAsync(string userName, object userState);
        
        void GetCustomSelectionPathsAsync(long customSelectionId);
        
        void GetCustomSelectionPathsAsync(long customSelectionId, object userState);
        
        void GetCustomSelectionsAsync(int customSelectionType);
        
        void GetCustomSelectionsAsync(int customSelectionType, object userState);
        
        void GetGroupByIdAsync(long groupId);
        
        void GetGroupByIdAsync(long groupId, object userState);
        
        void GetGroupNoteAsync(long groupNoteId);
        
        void GetGroupNoteAsync(long groupNoteId, object userState);
        
        void GetHypervisorsAsync(System.Guid agentId);
        
        void GetHypervisorsAsync(System.Guid agentId, object userState);
        
        void GetJobAsync(System.Guid agentId, long jobId);
        
        void GetJobAsync(System.Guid agentId, long jobId, object userState);
        
        void GetJobHistoriesAsync(System.DateTime startDateUtc, System.DateTime endDateUtc);
        
        void GetJobHistoriesAsync(System.DateTime startDateUtc, System.DateTime endDateUtc, object userState);
        
        void GetLicenseAsync();
        
        void GetLicenseAsync(object userState);
        
        void GetRestoreMediaListAsync(System.Guid agentGuid, RestoreMedia restoreMedia);
        
        void GetRestoreMediaListAsync(System.Guid agentGuid, RestoreMedia restoreMedia, object userState);
        
        void GetRestoreObjectsAsync(System.Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey);
        
        void GetRestoreObjectsAsync(System.Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey, object userState);
        
        void GetRoleAsync(long roleId);
        
        void GetRoleAsync(long roleId, object userState);
        
        void GetRunningJobAsync(System.Guid agentId, long jobId);
        
        void GetRunningJobAsync(System.Guid agentId, long jobId, object userState);
        
        void GetUserAsync(string userName);
        
        void GetUserAsync(string userName, object userState);
        
        void GetUserByIdAsync(long userId);
        
        void GetUserByIdAsync(long userId, object userState);
        
        void GetUserPasswordHintAsync(string userName);
        
        void GetUserPasswordHintAsync(string userName, object userState);
        
        void GetVirtualObjectsAsync(System.Guid agentId, System.Guid hypervisorId, VirtualObject parent, VirtualObjectTypes virtualObjectTypes);
        
        void GetVirtualObjectsAsync(System.Guid agentId, System.Guid hypervisorId, VirtualObject parent, VirtualObjectTypes virtualObjectTypes, object userState);
        
        void OpenAsync();
        
        void OpenAsync(object userState);
        
        void ResetBackupPolicyForAgentAsync(long policyId, long agentId);
        
        void ResetBackupPolicyForAgentAsync(long policyId, long agentId, object userState);
        
        void ResetBackupPolicyForGroupAsync(long policyId, long groupId, bool resetSubgroupsAndAgents);
        
        void ResetBackupPolicyForGroupAsync(long policyId, long groupId, bool resetSubgroupsAndAgents, object userState);
        
        void RestartBackupServiceAsync(System.Guid agentGuid);
        
        void RestartBackupServiceAsync(System.Guid agentGuid, object userState);
        
        void SendMessageAsync(System.Guid agentGuid, string message);
        
        void SendMessageAsync(System.Guid agentGuid, string message, object userState);
        
        void StartBackupJobAsync(System.Guid agentId, long backupJobId);
        
        void StartBackupJobAsync(System.Guid agentId, long backupJobId, object userState);
        
        void StartBackupPolicyAsync(System.Guid agentGuid, string jobName);
        
        void StartBackupPolicyAsync(System.Guid agentGuid, string jobName, object userState);
        
        void StartRestoreJobAsync(System.Guid agentGuid, RestoreJob restoreJob);
        
        void StartRestoreJobAsync(System.Guid agentGuid, RestoreJob restoreJob, object userState);
        
        void StopJobAsync(System.Guid agentGuid, long jobId);
        
        void StopJobAsync(System.Guid agentGuid, long jobId, object userState);
        
        void SubscribeAsync();
        
        void SubscribeAsync(object userState);
        
        void TestCredentialsAsync(System.Guid agentGuid, string domainName, string userName, string encryptedPassword);
        
        void TestCredentialsAsync(System.Guid agentGuid, string domainName, string userName, string encryptedPassword, object userState);
        
        void TestEmailSettingsAsync(System.Guid agentGuid, BasePolicySettings settings);
        
        void TestEmailSettingsAsync(System.Guid agentGuid, BasePolicySettings settings, object userState);
        
        void UnsubscribeAsync();
        
        void UnsubscribeAsync(object userState);
        
        void UpdateAgentAsync(Agent agentToUpdate);
        
        void UpdateAgentAsync(Agent agentToUpdate, object userState);
        
        void UpdateAgentDeviceAsync(System.Guid agentGuid, AgentDevice updatedDevice);
        
        void UpdateAgentDeviceAsync(System.Guid agentGuid, AgentDevice updatedDevice, object userState);
        
        void UpdateApplicationSettingsAsync(ApplicationSettings updatedSettings);
        
        void UpdateApplicationSettingsAsync(ApplicationSettings updatedSettings, object userState);
        
        void UpdateBackupClientLicenseKeyAsync(System.Guid agentGuid, string licenseKey);
        
        void UpdateBackupClientLicenseKeyAsync(System.Guid agentGuid, string licenseKey, object userState);
        
        void UpdateBackupPolicyAsync(BackupPolicy policy, bool applyChangesToGroupsAndAgents);
        
        void UpdateBackupPolicyAsync(BackupPolicy policy, bool applyChangesToGroupsAndAgents, object userState);
        
        void UpdateBackupPolicyForAgentAsync(long agentId, BackupPolicy policy);
        
        void UpdateBackupPolicyForAgentAsync(long agentId, BackupPolicy policy, object userState);
        
        void UpdateBackupPolicyForGroupAsync(long groupId, BackupPolicy policy, bool applyChangesToSubgroupsAndAgents);
        
        void UpdateBackupPolicyForGroupAsync(long groupId, BackupPolicy policy, bool applyChangesToSubgroupsAndAgents, object userState);
        
        void UpdateCustomSelectionAsync(custom_selection customSelectionToUpdate);
        
        void UpdateCustomSelectionAsync(custom_selection customSelectionToUpdate, object userState);
        
        void UpdateCustomSelectionPathAsync(custom_selection_paths path);
        
        void UpdateCustomSelectionPathAsync(custom_selection_paths path, object userState);
        
        void UpdateGroupAsync(Group1 groupToUpdate);
        
        void UpdateGroupAsync(Group1 groupToUpdate, object userState);
        
        void UpdateHypervisorAsync(System.Guid agentId, Hypervisor hypervisor);
        
        void UpdateHypervisorAsync(System.Guid agentId, Hypervisor hypervisor, object userState);
        
        void UpdateJobAsync(System.Guid agentId, Job job);
        
        void UpdateJobAsync(System.Guid agentId, Job job, object userState);
        
        void UpdateRoleAsync(Role1 roleToUpdate);
        
        void UpdateRoleAsync(Role1 roleToUpdate, object userState);
        
        void UpdateUserAsync(User1 userToUpdate);
        
        void UpdateUserAsync(User1 userToUpdate, object userState);
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JobLogType", Namespace="http://schemas.datacontract.org/2004/07/LogTransforms")]
    public enum JobLogType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Message = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        File = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Exception = 4,
    }
}
