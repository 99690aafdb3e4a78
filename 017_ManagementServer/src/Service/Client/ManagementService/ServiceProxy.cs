namespace ManagementServer.Service.Client.ManagementService {

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ManagementServiceClient : System.ServiceModel.DuplexClientBase<IManagementService>, IManagementService
    {
        
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance)
        {
        }
        
#if NETFRAMEWORK
        // Endpoints named in an application configuration file: only the .NET Framework client reads one.
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName)
        {
        }
        
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
#endif
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress)
        {
        }
        
        public void ActivateClientBackupPolicy(System.Guid agentGuid, string backupPolicyName)
        {
            base.Channel.ActivateClientBackupPolicy(agentGuid, backupPolicyName);
        }
        
        public LicenseServer.Client.ManagementServerLicenseActivation ActivateLicense(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey)
        {
            return base.Channel.ActivateLicense(name, companyName, emailAddress, licenseKey, serialNumber, isOfflineActivationKey, offlineActivationKey);
        }
        
        public ManagementServer.Service.BLL.AgentDevice AddAgentDevice(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice newAgentDevice)
        {
            return base.Channel.AddAgentDevice(agentGuid, newAgentDevice);
        }
        
        public void AddBackupPolicyToAgent(long policyId, long agentId)
        {
            base.Channel.AddBackupPolicyToAgent(policyId, agentId);
        }
        
        public void AddBackupPolicyToGroup(long policyId, long groupId)
        {
            base.Channel.AddBackupPolicyToGroup(policyId, groupId);
        }
        
        public ManagementServer.Database.Model.custom_selection AddCustomSelection(ManagementServer.Database.Model.custom_selection newCustomSelection)
        {
            return base.Channel.AddCustomSelection(newCustomSelection);
        }
        
        public ManagementServer.Database.Model.custom_selection_paths AddCustomSelectionPath(long customSelectionId, ManagementServer.Database.Model.custom_selection_paths path)
        {
            return base.Channel.AddCustomSelectionPath(customSelectionId, path);
        }
        
        public ManagementServer.Service.BLL.Group AddGroup(ManagementServer.Service.BLL.Group groupToAdd)
        {
            return base.Channel.AddGroup(groupToAdd);
        }
        
        public ManagementServer.Service.BLL.Role AddRole(ManagementServer.Service.BLL.Role newRole)
        {
            return base.Channel.AddRole(newRole);
        }
        
        public ManagementServer.Service.BLL.User AddUser(ManagementServer.Service.BLL.User userToAdd, string encryptedPassword, string passwordHint)
        {
            return base.Channel.AddUser(userToAdd, encryptedPassword, passwordHint);
        }

        public System.Guid AddHypervisor(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Virtualization.Hypervisor hypervisor, bool testConnection)
        {
            return base.Channel.AddHypervisor(agentId, hypervisor, testConnection);
        }

        public string[] AuthenticateUser(string userName, string password)
        {
            return base.Channel.AuthenticateUser(userName, password);
        }
        
        public bool BackupPolicyExists(string policyName)
        {
            return base.Channel.BackupPolicyExists(policyName);
        }
        
        public bool ChangeUserPassword(string userName, string oldPassword, string newPassword, string passwordHint)
        {
            return base.Channel.ChangeUserPassword(userName, oldPassword, newPassword, passwordHint);
        }
        
        public ManagementServer.Service.BLL.CheckCredentialResult CheckDeviceCredential(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice device)
        {
            return base.Channel.CheckDeviceCredential(agentGuid, device);
        }
        
        public void CreateAgentNote(ManagementServer.Service.BLL.AgentNote noteToAdd)
        {
            base.Channel.CreateAgentNote(noteToAdd);
        }
        
        public void CreateBackupPolicy(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy)
        {
            base.Channel.CreateBackupPolicy(newBackupPolicy);
        }
        
        public void CreateBackupPolicyForAgent(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy, long agentId)
        {
            base.Channel.CreateBackupPolicyForAgent(newBackupPolicy, agentId);
        }
        
        public ManagementServer.Service.BLL.BackupPolicy2 CreateBackupPolicyForAgent2(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy, long agentId)
        {
            return base.Channel.CreateBackupPolicyForAgent2(newBackupPolicy, agentId);
        }
        
        public void CreateBackupPolicyForGroup(ManagementServer.Service.BLL.BackupPolicy2 newBackupPolicy, long groupId)
        {
            base.Channel.CreateBackupPolicyForGroup(newBackupPolicy, groupId);
        }
        
        public void CreateGroupNote(ManagementServer.Service.BLL.GroupNote noteToAdd)
        {
            base.Channel.CreateGroupNote(noteToAdd);
        }
        
        public void DeleteAgentById(long agentId)
        {
            base.Channel.DeleteAgentById(agentId);
        }
        
        public ManagementServer.Service.BLL.AgentDevice DeleteAgentDevice(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice deviceToDelete)
        {
            return base.Channel.DeleteAgentDevice(agentGuid, deviceToDelete);
        }
        
        public void DeleteAgentJobHistory(long agentId, long jobId)
        {
            base.Channel.DeleteAgentJobHistory(agentId, jobId);
        }
        
        public void DeleteAgentNote(long agentNoteId)
        {
            base.Channel.DeleteAgentNote(agentNoteId);
        }
        
        public void DeleteAllCustomSelectionPaths(long customSelectionId)
        {
            base.Channel.DeleteAllCustomSelectionPaths(customSelectionId);
        }
        
        public void DeleteBackupPolicy(long policyId)
        {
            base.Channel.DeleteBackupPolicy(policyId);
        }
        
        public void DeleteBackupPolicyForAgent(long policyId, long agentId)
        {
            base.Channel.DeleteBackupPolicyForAgent(policyId, agentId);
        }
        
        public void DeleteBackupPolicyForGroup(long policyId, long groupId)
        {
            base.Channel.DeleteBackupPolicyForGroup(policyId, groupId);
        }
        
        public void DeleteCustomSelection(long customSelectionId)
        {
            base.Channel.DeleteCustomSelection(customSelectionId);
        }
        
        public void DeleteCustomSelectionPath(long customSelectionPathId)
        {
            base.Channel.DeleteCustomSelectionPath(customSelectionPathId);
        }
        
        public void DeleteGroup(long groupId)
        {
            base.Channel.DeleteGroup(groupId);
        }
        
        public void DeleteGroupNote(long groupNoteId)
        {
            base.Channel.DeleteGroupNote(groupNoteId);
        }
        
        public void DeleteRole(long roleId)
        {
            base.Channel.DeleteRole(roleId);
        }
        
        public void DeleteUser(long userId)
        {
            base.Channel.DeleteUser(userId);
        }

        public void DeleteHypervisor(System.Guid agentId, System.Guid hypervisorId)
        {
            base.Channel.DeleteHypervisor(agentId, hypervisorId);
        }

        public ManagementServer.Service.BLL.CallbackActionResult EmptyAgentXspDeviceTemporaryFolder(System.Guid agentGuid, ManagementServer.Service.BLL.AgentXspDevice xspDevice)
        {
            return base.Channel.EmptyAgentXspDeviceTemporaryFolder(agentGuid, xspDevice);
        }
        
        public ManagementServer.Service.BLL.JobHistory GetAgentActiveJob(long agentId)
        {
            return base.Channel.GetAgentActiveJob(agentId);
        }
        
        public ManagementServer.Service.BLL.Agent GetAgentById(long agentId)
        {
            return base.Channel.GetAgentById(agentId);
        }
        
        public ManagementServer.Service.BLL.AgentDevice[] GetAgentDevices(System.Guid agentGuid, bool refreshDevicesFromAgent)
        {
            return base.Channel.GetAgentDevices(agentGuid, refreshDevicesFromAgent);
        }
        
        public ManagementServer.Service.BLL.JobHistory[] GetAgentJobHistory(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc)
        {
            return base.Channel.GetAgentJobHistory(agentId, startDateUtc, endDateUtc);
        }
        
        public ManagementServer.Service.BLL.JobLog GetAgentJobLog(long agentId, long jobId, ManagementServer.Common.LogFileType logFileType, bool includeExceptions)
        {
            return base.Channel.GetAgentJobLog(agentId, jobId, logFileType, includeExceptions);
        }
        
        public ManagementServer.Service.BLL.AgentNote GetAgentNote(long agentNoteId)
        {
            return base.Channel.GetAgentNote(agentNoteId);
        }
        
        public ManagementServer.Service.BLL.JobHistory[] GetAllActiveJobs()
        {
            return base.Channel.GetAllActiveJobs();
        }
        
        public ManagementServer.Service.BLL.AgentNote[] GetAllAgentNotes(long agentId, bool includeNoteContent)
        {
            return base.Channel.GetAllAgentNotes(agentId, includeNoteContent);
        }
        
        public ManagementServer.Service.BLL.Agent[] GetAllAgents()
        {
            return base.Channel.GetAllAgents();
        }
        
        public ManagementServer.Service.BLL.JobHistory[] GetAllAgentsLastJobHistory()
        {
            return base.Channel.GetAllAgentsLastJobHistory();
        }
        
        public ManagementServer.Service.BLL.GroupNote[] GetAllGroupNotes(long groupId, bool includeNoteContent)
        {
            return base.Channel.GetAllGroupNotes(groupId, includeNoteContent);
        }
        
        public ManagementServer.Service.BLL.Group[] GetAllGroups(ManagementServer.Service.BLL.GroupAccessType groupsAccessType)
        {
            return base.Channel.GetAllGroups(groupsAccessType);
        }
        
        public ManagementServer.Service.BLL.Role[] GetAllRoles()
        {
            return base.Channel.GetAllRoles();
        }
        
        public ManagementServer.Service.BLL.User[] GetAllUsers()
        {
            return base.Channel.GetAllUsers();
        }
        
        public ManagementServer.Service.BLL.User[] GetAllUsersForGroup(long groupId)
        {
            return base.Channel.GetAllUsersForGroup(groupId);
        }
        
        public ManagementServer.Service.BLL.ApplicationSettings GetApplicationSettings()
        {
            return base.Channel.GetApplicationSettings();
        }
        
        public ManagementServer.Service.BLL.BackupDestinationObject[] GetBackupDestinationObjects(System.Guid agentGuid, string path, int backupDestinationObjectTypes)
        {
            return base.Channel.GetBackupDestinationObjects(agentGuid, path, backupDestinationObjectTypes);
        }
        
        public ManagementServer.Service.BLL.BackupPolicyBasicData[] GetBackupPolicies()
        {
            return base.Channel.GetBackupPolicies();
        }
        
        public ManagementServer.Service.BLL.BackupPolicyBasicData[] GetBackupPoliciesForGroup(long groupId)
        {
            return base.Channel.GetBackupPoliciesForGroup(groupId);
        }
        
        public ManagementServer.Service.BLL.BackupPolicy2 GetBackupPolicy(long policyId, ManagementServer.Service.BLL.BackupPolicyCategory categoriesToInclude)
        {
            return base.Channel.GetBackupPolicy(policyId, categoriesToInclude);
        }
        
        public ManagementServer.Service.BLL.BackupPolicy2 GetBackupPolicyForAgent(long policyId, long agentId, ManagementServer.Service.BLL.BackupPolicyCategory categoriesToInclude)
        {
            return base.Channel.GetBackupPolicyForAgent(policyId, agentId, categoriesToInclude);
        }
        
        public ManagementServer.Service.BLL.BackupPolicy2 GetBackupPolicyForGroup(long policyId, long groupId, ManagementServer.Service.BLL.BackupPolicyCategory categoriesToInclude)
        {
            return base.Channel.GetBackupPolicyForGroup(policyId, groupId, categoriesToInclude);
        }
        
        public ManagementServer.Service.BLL.BackupSourceObject[] GetBackupSourceObjects(System.Guid agentGuid, string path, int backupSourceObjectFlags)
        {
            return base.Channel.GetBackupSourceObjects(agentGuid, path, backupSourceObjectFlags);
        }
        
        public string[] GetClientBackupPolicies(System.Guid agentGuid)
        {
            return base.Channel.GetClientBackupPolicies(agentGuid);
        }
        
        public ManagementServer.Service.BLL.Agent[] GetConnectedAgents()
        {
            return base.Channel.GetConnectedAgents();
        }
        
        public ManagementServer.Service.BLL.StatusObject GetCurrentStatusAndAlertsForUser(string userName)
        {
            return base.Channel.GetCurrentStatusAndAlertsForUser(userName);
        }
        
        public ManagementServer.Database.Model.custom_selection_paths[] GetCustomSelectionPaths(long customSelectionId)
        {
            return base.Channel.GetCustomSelectionPaths(customSelectionId);
        }
        
        public ManagementServer.Database.Model.custom_selection[] GetCustomSelections(int customSelectionType)
        {
            return base.Channel.GetCustomSelections(customSelectionType);
        }
        
        public ManagementServer.Service.BLL.Group GetGroupById(long groupId)
        {
            return base.Channel.GetGroupById(groupId);
        }
        
        public ManagementServer.Service.BLL.GroupNote GetGroupNote(long groupNoteId)
        {
            return base.Channel.GetGroupNote(groupNoteId);
        }
        
        public ManagementServer.Service.BLL.JobHistory[] GetJobHistories(System.DateTime startDateUtc, System.DateTime endDateUtc)
        {
            return base.Channel.GetJobHistories(startDateUtc, endDateUtc);
        }
        
        public LicenseServer.Client.ManagementServerLicenseActivation GetLicense()
        {
            return base.Channel.GetLicense();
        }
        
        public ManagementServer.Service.BLL.RestoreMedia[] GetRestoreMediaList(System.Guid agentGuid, ManagementServer.Service.BLL.RestoreMedia restoreMedia)
        {
            return base.Channel.GetRestoreMediaList(agentGuid, restoreMedia);
        }
        
        public ManagementServer.Service.BLL.BackupSourceObject[] GetRestoreObjects(System.Guid agentGuid, ManagementServer.Service.BLL.RestoreMedia media, string sessionName, string path, string secretKey)
        {
            return base.Channel.GetRestoreObjects(agentGuid, media, sessionName, path, secretKey);
        }
        
        public ManagementServer.Service.BLL.Role GetRole(long roleId)
        {
            return base.Channel.GetRole(roleId);
        }
        
        public ManagementServer.Service.BLL.User GetUser(string userName)
        {
            return base.Channel.GetUser(userName);
        }
        
        public ManagementServer.Service.BLL.User GetUserById(long userId)
        {
            return base.Channel.GetUserById(userId);
        }
        
        public string GetUserPasswordHint(string userName)
        {
            return base.Channel.GetUserPasswordHint(userName);
        }

        public ManagementServer.Service.BLL.Jobs.Virtualization.Hypervisor[] GetHypervisors(System.Guid agentId)
        {
            return base.Channel.GetHypervisors(agentId);
        }

        public ManagementServer.Service.BLL.Jobs.Virtualization.VirtualObject[] GetVirtualObjects(System.Guid agentId, System.Guid hypervisorId, ManagementServer.Service.BLL.Jobs.Virtualization.VirtualObject parent, ManagementServer.Service.BLL.Jobs.Virtualization.VirtualObjectTypes virtualObjectTypes)
        {
            return base.Channel.GetVirtualObjects(agentId, hypervisorId, parent, virtualObjectTypes);
        }
        
        public void ResetBackupPolicyForAgent(long policyId, long agentId)
        {
            base.Channel.ResetBackupPolicyForAgent(policyId, agentId);
        }
        
        public void ResetBackupPolicyForGroup(long policyId, long groupId, bool resetSubgroupsAndAgents)
        {
            base.Channel.ResetBackupPolicyForGroup(policyId, groupId, resetSubgroupsAndAgents);
        }
        
        public bool RestartBackupService(System.Guid agentGuid)
        {
            return base.Channel.RestartBackupService(agentGuid);
        }
        
        public void SendMessage(System.Guid agentGuid, string message)
        {
            base.Channel.SendMessage(agentGuid, message);
        }
        
        public void StartBackupPolicy(System.Guid agentGuid, string jobName)
        {
            base.Channel.StartBackupPolicy(agentGuid, jobName);
        }
        
        public long StartRestoreJob(System.Guid agentGuid, ManagementServer.Service.BLL.Jobs.RestoreJob restoreJob)
        {
            return base.Channel.StartRestoreJob(agentGuid, restoreJob);
        }
        
        public void StopJob(System.Guid agentGuid, long jobId)
        {
            base.Channel.StopJob(agentGuid, jobId);
        }
        
        public void Subscribe()
        {
            base.Channel.Subscribe();
        }
        
        public bool TestCredentials(System.Guid agentGuid, string domainName, string userName, string encryptedPassword)
        {
            return base.Channel.TestCredentials(agentGuid, domainName, userName, encryptedPassword);
        }
        
        public bool TestEmailSettings(System.Guid agentGuid, ManagementServer.Service.BLL.BasePolicySettings settings)
        {
            return base.Channel.TestEmailSettings(agentGuid, settings);
        }
        
        public void Unsubscribe()
        {
            base.Channel.Unsubscribe();
        }
        
        public void UpdateAgent(ManagementServer.Service.BLL.Agent agentToUpdate)
        {
            base.Channel.UpdateAgent(agentToUpdate);
        }
        
        public ManagementServer.Service.BLL.AgentDevice UpdateAgentDevice(System.Guid agentGuid, ManagementServer.Service.BLL.AgentDevice updatedDevice)
        {
            return base.Channel.UpdateAgentDevice(agentGuid, updatedDevice);
        }
        
        public void UpdateAmazonS3CompatibleCloudStorageAccount(ManagementServer.Service.BLL.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount amazonS3CompatibleCloudStorageAccount)
        {
            base.Channel.UpdateAmazonS3CompatibleCloudStorageAccount(amazonS3CompatibleCloudStorageAccount);
        }
        
        public void UpdateApplicationSettings(ManagementServer.Service.BLL.ApplicationSettings updatedSettings)
        {
            base.Channel.UpdateApplicationSettings(updatedSettings);
        }
        
        public ManagementServer.Service.BLL.ApplicationInformation UpdateBackupClientLicenseKey(System.Guid agentGuid, string licenseKey)
        {
            return base.Channel.UpdateBackupClientLicenseKey(agentGuid, licenseKey);
        }
        
        public void UpdateBackupPolicy(ManagementServer.Service.BLL.BackupPolicy2 policy, bool applyChangesToGroupsAndAgents)
        {
            base.Channel.UpdateBackupPolicy(policy, applyChangesToGroupsAndAgents);
        }
        
        public void UpdateBackupPolicyForAgent(long agentId, ManagementServer.Service.BLL.BackupPolicy2 policy)
        {
            base.Channel.UpdateBackupPolicyForAgent(agentId, policy);
        }
        
        public void UpdateBackupPolicyForGroup(long groupId, ManagementServer.Service.BLL.BackupPolicy2 policy, bool applyChangesToSubgroupsAndAgents)
        {
            base.Channel.UpdateBackupPolicyForGroup(groupId, policy, applyChangesToSubgroupsAndAgents);
        }
        
        public void UpdateCustomSelection(ManagementServer.Database.Model.custom_selection customSelectionToUpdate)
        {
            base.Channel.UpdateCustomSelection(customSelectionToUpdate);
        }
        
        public void UpdateCustomSelectionPath(ManagementServer.Database.Model.custom_selection_paths path)
        {
            base.Channel.UpdateCustomSelectionPath(path);
        }
        
        public ManagementServer.Service.BLL.Group UpdateGroup(ManagementServer.Service.BLL.Group groupToUpdate)
        {
            return base.Channel.UpdateGroup(groupToUpdate);
        }
        
        public void UpdateRole(ManagementServer.Service.BLL.Role roleToUpdate)
        {
            base.Channel.UpdateRole(roleToUpdate);
        }
        
        public void UpdateUser(ManagementServer.Service.BLL.User userToUpdate)
        {
            base.Channel.UpdateUser(userToUpdate);
        }

        public void UpdateHypervisor(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Virtualization.Hypervisor hypervisor)
        {
            base.Channel.UpdateHypervisor(agentId, hypervisor);
        }

        public ManagementServer.Service.BLL.Jobs.Job[] GetJobs(System.Guid agentId, bool includeUnmanagedJobsIfOnline)
        {
            return base.Channel.GetJobs(agentId, includeUnmanagedJobsIfOnline);
        }
        
        public bool IsDeviceInUse(System.Guid agentId, bool includeUnmanagedJobsIfOnline, string deviceName, int deviceType)
        {
            return base.Channel.IsDeviceInUse(agentId, includeUnmanagedJobsIfOnline, deviceName, deviceType);
        }
        
        public ManagementServer.Service.BLL.Jobs.RestoreJob GetActiveRestoreJob(System.Guid agentId)
        {
            return base.Channel.GetActiveRestoreJob(agentId);
        }
        
        public long AddJob(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Job job)
        {
            return base.Channel.AddJob(agentId, job);
        }
        
        public ManagementServer.Service.BLL.Jobs.Job GetJob(System.Guid agentId, long jobId)
        {
            return base.Channel.GetJob(agentId, jobId);
        }
        
        public ManagementServer.Service.BLL.Jobs.RunningJob GetRunningJob(System.Guid agentId, long jobId)
        {
            return base.Channel.GetRunningJob(agentId, jobId);
        }
        
        public void UpdateJob(System.Guid agentId, ManagementServer.Service.BLL.Jobs.Job job)
        {
            base.Channel.UpdateJob(agentId, job);
        }
        
        public void DeleteJob(System.Guid agentId, long jobId)
        {
            base.Channel.DeleteJob(agentId, jobId);
        }
        
        public void StartBackupJob(System.Guid agentId, long backupJobId)
        {
            base.Channel.StartBackupJob(agentId, backupJobId);
        }
        
        public void InvalidateCache(string[] entitySets)
        {
            base.Channel.InvalidateCache(entitySets);
        }
    }
}


namespace ManagementServer.Service.Client.ManagementService
{
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AccountStatus", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Common")]
    public enum AccountStatus : byte
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Active = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deleted = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Pending = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupQuotaSetting", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Common")]
    public enum GroupQuotaSetting : byte
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Off = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        On = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GroupStatus", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Common")]
    public enum GroupStatus : byte
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Active = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deleted = 1,
    }
}
