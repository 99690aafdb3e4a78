namespace ManagementServer.ManagementService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<IManagementService>, IManagementService, IManagementServiceClient {
        
        private System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        /// <summary>
        /// <para>Begins an asynchronous operation to open the <see cref="T:System.ServiceModel.ClientBase`1"/> instance.</para>
        /// </summary>
        /// <param name="userState">Optional state used to pass user data to the completion method <see cref="M:ManagementServer.ManagementService.ManagementServiceClient.OpenCompleted(System.Object)"/>.</param>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// <para>Begins an asynchronous operation to close the <see cref="T:System.ServiceModel.ClientBase`1"/> instance.</para>
        /// </summary>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// <para>Begins an asynchronous operation to close the <see cref="T:System.ServiceModel.ClientBase`1"/> instance.</para>
        /// </summary>
        /// <param name="userState">Optional state used to pass user data to the completion method <see cref="M:ManagementServer.ManagementService.ManagementServiceClient.CloseCompleted(System.Object)"/>.</param>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IManagementService CreateChannel() {
            return new ManagementServiceClientChannel(this);
        }
        
        private class ManagementServiceClientCallback : IManagementServiceCallback {
            
            private ManagementServiceClient proxy;
            
            public void Initialize(ManagementServiceClient proxy) {
                this.proxy = proxy;
            }
            
            public void UpdateLicense(ManagementServer.AgentListService.ManagementServerLicenseActivation licenseActivation) {
                this.proxy.OnUpdateLicenseReceived(new object[] {
                            licenseActivation});
            }
            
            public void OnAgentConnected(long agentId) {
                this.proxy.OnOnAgentConnectedReceived(new object[] {
                            agentId});
            }
            
            public void OnAgentDisconnected(long agentId) {
                this.proxy.OnOnAgentDisconnectedReceived(new object[] {
                            agentId});
            }
        }
        
        private partial class ManagementServiceClientChannel : System.ServiceModel.ClientBase<IManagementService>.ChannelBase<IManagementService>, IManagementService {
            
            public ManagementServiceClientChannel(System.ServiceModel.DuplexClientBase<IManagementService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginTestEmailSettings(System.Guid agentGuid, ManagementServer.AgentListService.BasePolicySettings settings, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentGuid;
                _args[1] = settings;
                System.IAsyncResult _result = base.BeginInvoke("TestEmailSettings", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndTestEmailSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("TestEmailSettings", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUnsubscribe(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("Unsubscribe", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUnsubscribe(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Unsubscribe", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateAgent(Agent agentToUpdate, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = agentToUpdate;
                System.IAsyncResult _result = base.BeginInvoke("UpdateAgent", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateAgent(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateAgent", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateAgentDevice(System.Guid agentGuid, AgentDevice updatedDevice, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentGuid;
                _args[1] = updatedDevice;
                System.IAsyncResult _result = base.BeginInvoke("UpdateAgentDevice", _args, callback, asyncState);
                return _result;
            }
            
            public AgentDevice EndUpdateAgentDevice(System.IAsyncResult result) {
                object[] _args = new object[0];
                AgentDevice _result = ((AgentDevice)(base.EndInvoke("UpdateAgentDevice", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateApplicationSettings(ApplicationSettings updatedSettings, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = updatedSettings;
                System.IAsyncResult _result = base.BeginInvoke("UpdateApplicationSettings", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateApplicationSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateApplicationSettings", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateBackupClientLicenseKey(System.Guid agentGuid, string licenseKey, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentGuid;
                _args[1] = licenseKey;
                System.IAsyncResult _result = base.BeginInvoke("UpdateBackupClientLicenseKey", _args, callback, asyncState);
                return _result;
            }
            
            public ApplicationInformation EndUpdateBackupClientLicenseKey(System.IAsyncResult result) {
                object[] _args = new object[0];
                ApplicationInformation _result = ((ApplicationInformation)(base.EndInvoke("UpdateBackupClientLicenseKey", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateBackupPolicy(BackupPolicy policy, bool applyChangesToGroupsAndAgents, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = policy;
                _args[1] = applyChangesToGroupsAndAgents;
                System.IAsyncResult _result = base.BeginInvoke("UpdateBackupPolicy", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateBackupPolicy(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateBackupPolicy", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateBackupPolicyForAgent(long agentId, BackupPolicy policy, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = policy;
                System.IAsyncResult _result = base.BeginInvoke("UpdateBackupPolicyForAgent", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateBackupPolicyForAgent(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateBackupPolicyForAgent", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateBackupPolicyForGroup(long groupId, BackupPolicy policy, bool applyChangesToSubgroupsAndAgents, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = groupId;
                _args[1] = policy;
                _args[2] = applyChangesToSubgroupsAndAgents;
                System.IAsyncResult _result = base.BeginInvoke("UpdateBackupPolicyForGroup", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateBackupPolicyForGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateBackupPolicyForGroup", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateCustomSelection(ManagementServer.AgentListService.custom_selection customSelectionToUpdate, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = customSelectionToUpdate;
                System.IAsyncResult _result = base.BeginInvoke("UpdateCustomSelection", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateCustomSelection(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateCustomSelection", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateCustomSelectionPath(ManagementServer.AgentListService.custom_selection_paths path, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = path;
                System.IAsyncResult _result = base.BeginInvoke("UpdateCustomSelectionPath", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateCustomSelectionPath(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateCustomSelectionPath", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateGroup(Group1 groupToUpdate, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = groupToUpdate;
                System.IAsyncResult _result = base.BeginInvoke("UpdateGroup", _args, callback, asyncState);
                return _result;
            }
            
            public Group1 EndUpdateGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                Group1 _result = ((Group1)(base.EndInvoke("UpdateGroup", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateRole(Role1 roleToUpdate, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = roleToUpdate;
                System.IAsyncResult _result = base.BeginInvoke("UpdateRole", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateRole", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateUser(User1 userToUpdate, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = userToUpdate;
                System.IAsyncResult _result = base.BeginInvoke("UpdateUser", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateUser", _args, result);
            }
            
            public System.IAsyncResult BeginUpdateHypervisor(System.Guid agentId, Hypervisor hypervisor, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = hypervisor;
                System.IAsyncResult _result = base.BeginInvoke("UpdateHypervisor", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateHypervisor(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateHypervisor", _args, result);
            }
            
            public System.IAsyncResult BeginGetBackupJobs2(System.Guid agentId, bool includeUnmanagedJobsIfOnline, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = includeUnmanagedJobsIfOnline;
                System.IAsyncResult _result = base.BeginInvoke("GetBackupJobs2", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.IEnumerable<BackupJob> EndGetBackupJobs2(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.IEnumerable<BackupJob> _result = ((System.Collections.Generic.IEnumerable<BackupJob>)(base.EndInvoke("GetBackupJobs2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetActiveRestoreJob(System.Guid agentId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = agentId;
                System.IAsyncResult _result = base.BeginInvoke("GetActiveRestoreJob", _args, callback, asyncState);
                return _result;
            }
            
            public RestoreJob EndGetActiveRestoreJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                RestoreJob _result = ((RestoreJob)(base.EndInvoke("GetActiveRestoreJob", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddJob(System.Guid agentId, Job job, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = job;
                System.IAsyncResult _result = base.BeginInvoke("AddJob", _args, callback, asyncState);
                return _result;
            }
            
            public long EndAddJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                long _result = ((long)(base.EndInvoke("AddJob", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetJob(System.Guid agentId, long jobId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = jobId;
                System.IAsyncResult _result = base.BeginInvoke("GetJob", _args, callback, asyncState);
                return _result;
            }
            
            public Job EndGetJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                Job _result = ((Job)(base.EndInvoke("GetJob", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetRunningJob(System.Guid agentId, long jobId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = jobId;
                System.IAsyncResult _result = base.BeginInvoke("GetRunningJob", _args, callback, asyncState);
                return _result;
            }
            
            public RunningJob EndGetRunningJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                RunningJob _result = ((RunningJob)(base.EndInvoke("GetRunningJob", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginUpdateJob(System.Guid agentId, Job job, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = job;
                System.IAsyncResult _result = base.BeginInvoke("UpdateJob", _args, callback, asyncState);
                return _result;
            }
            
            public void EndUpdateJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("UpdateJob", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteJob(System.Guid agentId, long jobId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = jobId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteJob", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteJob", _args, result);
            }
            
            public System.IAsyncResult BeginStartBackupJob(System.Guid agentId, long backupJobId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = backupJobId;
                System.IAsyncResult _result = base.BeginInvoke("StartBackupJob", _args, callback, asyncState);
                return _result;
            }
            
            public void EndStartBackupJob(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("StartBackupJob", _args, result);
            }
            
            public System.IAsyncResult BeginActivateClientBackupPolicy(System.Guid agentGuid, string backupPolicyName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentGuid;
                _args[1] = backupPolicyName;
                System.IAsyncResult _result = base.BeginInvoke("ActivateClientBackupPolicy", _args, callback, asyncState);
                return _result;
            }
            
            public void EndActivateClientBackupPolicy(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ActivateClientBackupPolicy", _args, result);
            }
            
            public System.IAsyncResult BeginActivateLicense(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[7];
                _args[0] = name;
                _args[1] = companyName;
                _args[2] = emailAddress;
                _args[3] = licenseKey;
                _args[4] = serialNumber;
                _args[5] = isOfflineActivationKey;
                _args[6] = offlineActivationKey;
                System.IAsyncResult _result = base.BeginInvoke("ActivateLicense", _args, callback, asyncState);
                return _result;
            }
            
            public ManagementServer.AgentListService.ManagementServerLicenseActivation EndActivateLicense(System.IAsyncResult result) {
                object[] _args = new object[0];
                ManagementServer.AgentListService.ManagementServerLicenseActivation _result = ((ManagementServer.AgentListService.ManagementServerLicenseActivation)(base.EndInvoke("ActivateLicense", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddAgentDevice(System.Guid agentGuid, AgentDevice newAgentDevice, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentGuid;
                _args[1] = newAgentDevice;
                System.IAsyncResult _result = base.BeginInvoke("AddAgentDevice", _args, callback, asyncState);
                return _result;
            }
            
            public AgentDevice EndAddAgentDevice(System.IAsyncResult result) {
                object[] _args = new object[0];
                AgentDevice _result = ((AgentDevice)(base.EndInvoke("AddAgentDevice", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddBackupPolicyToAgent(long policyId, long agentId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = policyId;
                _args[1] = agentId;
                System.IAsyncResult _result = base.BeginInvoke("AddBackupPolicyToAgent", _args, callback, asyncState);
                return _result;
            }
            
            public void EndAddBackupPolicyToAgent(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AddBackupPolicyToAgent", _args, result);
            }
            
            public System.IAsyncResult BeginAddBackupPolicyToGroup(long policyId, long groupId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = policyId;
                _args[1] = groupId;
                System.IAsyncResult _result = base.BeginInvoke("AddBackupPolicyToGroup", _args, callback, asyncState);
                return _result;
            }
            
            public void EndAddBackupPolicyToGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("AddBackupPolicyToGroup", _args, result);
            }
            
            public System.IAsyncResult BeginAddCustomSelection(ManagementServer.AgentListService.custom_selection newCustomSelection, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = newCustomSelection;
                System.IAsyncResult _result = base.BeginInvoke("AddCustomSelection", _args, callback, asyncState);
                return _result;
            }
            
            public ManagementServer.AgentListService.custom_selection EndAddCustomSelection(System.IAsyncResult result) {
                object[] _args = new object[0];
                ManagementServer.AgentListService.custom_selection _result = ((ManagementServer.AgentListService.custom_selection)(base.EndInvoke("AddCustomSelection", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddCustomSelectionPath(long customSelectionId, ManagementServer.AgentListService.custom_selection_paths path, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = customSelectionId;
                _args[1] = path;
                System.IAsyncResult _result = base.BeginInvoke("AddCustomSelectionPath", _args, callback, asyncState);
                return _result;
            }
            
            public ManagementServer.AgentListService.custom_selection_paths EndAddCustomSelectionPath(System.IAsyncResult result) {
                object[] _args = new object[0];
                ManagementServer.AgentListService.custom_selection_paths _result = ((ManagementServer.AgentListService.custom_selection_paths)(base.EndInvoke("AddCustomSelectionPath", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddGroup(Group1 groupToAdd, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = groupToAdd;
                System.IAsyncResult _result = base.BeginInvoke("AddGroup", _args, callback, asyncState);
                return _result;
            }
            
            public Group1 EndAddGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                Group1 _result = ((Group1)(base.EndInvoke("AddGroup", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddRole(Role1 newRole, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = newRole;
                System.IAsyncResult _result = base.BeginInvoke("AddRole", _args, callback, asyncState);
                return _result;
            }
            
            public Role1 EndAddRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                Role1 _result = ((Role1)(base.EndInvoke("AddRole", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddUser(User1 userToAdd, string encryptedPassword, string passwordHint, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = userToAdd;
                _args[1] = encryptedPassword;
                _args[2] = passwordHint;
                System.IAsyncResult _result = base.BeginInvoke("AddUser", _args, callback, asyncState);
                return _result;
            }
            
            public User1 EndAddUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                User1 _result = ((User1)(base.EndInvoke("AddUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAddHypervisor(System.Guid agentId, Hypervisor hypervisor, bool testConnection, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = agentId;
                _args[1] = hypervisor;
                _args[2] = testConnection;
                System.IAsyncResult _result = base.BeginInvoke("AddHypervisor", _args, callback, asyncState);
                return _result;
            }
            
            public System.Guid EndAddHypervisor(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Guid _result = ((System.Guid)(base.EndInvoke("AddHypervisor", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginAuthenticateUser(string userName, string password, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = userName;
                _args[1] = password;
                System.IAsyncResult _result = base.BeginInvoke("AuthenticateUser", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.Generic.IEnumerable<string> EndAuthenticateUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.Generic.IEnumerable<string> _result = ((System.Collections.Generic.IEnumerable<string>)(base.EndInvoke("AuthenticateUser", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginBackupPolicyExists(string policyName, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = policyName;
                System.IAsyncResult _result = base.BeginInvoke("BackupPolicyExists", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndBackupPolicyExists(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("BackupPolicyExists", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginChangeUserPassword(string userName, string oldPassword, string newPassword, string passwordHint, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = userName;
                _args[1] = oldPassword;
                _args[2] = newPassword;
                _args[3] = passwordHint;
                System.IAsyncResult _result = base.BeginInvoke("ChangeUserPassword", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndChangeUserPassword(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("ChangeUserPassword", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCheckDeviceCredential(System.Guid agentGuid, AgentDevice device, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentGuid;
                _args[1] = device;
                System.IAsyncResult _result = base.BeginInvoke("CheckDeviceCredential", _args, callback, asyncState);
                return _result;
            }
            
            public CheckCredentialResult EndCheckDeviceCredential(System.IAsyncResult result) {
                object[] _args = new object[0];
                CheckCredentialResult _result = ((CheckCredentialResult)(base.EndInvoke("CheckDeviceCredential", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCreateAgentNote(AgentNote noteToAdd, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = noteToAdd;
                System.IAsyncResult _result = base.BeginInvoke("CreateAgentNote", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCreateAgentNote(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateAgentNote", _args, result);
            }
            
            public System.IAsyncResult BeginCreateBackupPolicy(BackupPolicy newBackupPolicy, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = newBackupPolicy;
                System.IAsyncResult _result = base.BeginInvoke("CreateBackupPolicy", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCreateBackupPolicy(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateBackupPolicy", _args, result);
            }
            
            public System.IAsyncResult BeginCreateBackupPolicyForAgent(BackupPolicy newBackupPolicy, long agentId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = newBackupPolicy;
                _args[1] = agentId;
                System.IAsyncResult _result = base.BeginInvoke("CreateBackupPolicyForAgent", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCreateBackupPolicyForAgent(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateBackupPolicyForAgent", _args, result);
            }
            
            public System.IAsyncResult BeginCreateBackupPolicyForGroup(BackupPolicy newBackupPolicy, long groupId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = newBackupPolicy;
                _args[1] = groupId;
                System.IAsyncResult _result = base.BeginInvoke("CreateBackupPolicyForGroup", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCreateBackupPolicyForGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateBackupPolicyForGroup", _args, result);
            }
            
            public System.IAsyncResult BeginCreateGroupNote(GroupNote noteToAdd, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = noteToAdd;
                System.IAsyncResult _result = base.BeginInvoke("CreateGroupNote", _args, callback, asyncState);
                return _result;
            }
            
            public void EndCreateGroupNote(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateGroupNote", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteAgentById(long agentId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = agentId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteAgentById", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteAgentById(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteAgentById", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteAgentDevice(System.Guid agentGuid, AgentDevice deviceToDelete, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentGuid;
                _args[1] = deviceToDelete;
                System.IAsyncResult _result = base.BeginInvoke("DeleteAgentDevice", _args, callback, asyncState);
                return _result;
            }
            
            public AgentDevice EndDeleteAgentDevice(System.IAsyncResult result) {
                object[] _args = new object[0];
                AgentDevice _result = ((AgentDevice)(base.EndInvoke("DeleteAgentDevice", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDeleteAgentJobHistory(long agentId, long jobId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = agentId;
                _args[1] = jobId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteAgentJobHistory", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteAgentJobHistory(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteAgentJobHistory", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteAgentNote(long agentNoteId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = agentNoteId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteAgentNote", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteAgentNote(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteAgentNote", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteAllCustomSelectionPaths(long customSelectionId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = customSelectionId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteAllCustomSelectionPaths", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteAllCustomSelectionPaths(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteAllCustomSelectionPaths", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteBackupPolicy(long policyId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = policyId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteBackupPolicy", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteBackupPolicy(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteBackupPolicy", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteBackupPolicyForAgent(long policyId, long agentId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = policyId;
                _args[1] = agentId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteBackupPolicyForAgent", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteBackupPolicyForAgent(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteBackupPolicyForAgent", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteBackupPolicyForGroup(long policyId, long groupId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = policyId;
                _args[1] = groupId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteBackupPolicyForGroup", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteBackupPolicyForGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteBackupPolicyForGroup", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteCustomSelection(long customSelectionId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = customSelectionId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteCustomSelection", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteCustomSelection(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteCustomSelection", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteCustomSelectionPath(long customSelectionPathId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = customSelectionPathId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteCustomSelectionPath", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteCustomSelectionPath(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteCustomSelectionPath", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteGroup(long groupId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = groupId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteGroup", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteGroup", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteGroupNote(long groupNoteId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = groupNoteId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteGroupNote", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteGroupNote(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteGroupNote", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteRole(long roleId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = roleId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteRole", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteRole", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteUser(long userId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = userId;
                System.IAsyncResult _result = base.BeginInvoke("DeleteUser", _args, callback, asyncState);
                return _result;
            }
        }
    }
}
