/*
 * Acts as a duplex WCF client for IManagementService: requests go out through the channel of
 * DuplexClientBase, and service callbacks come back through an InstanceContext. Each operation
 * shown is reachable at three layers. An explicit interface Begin/End pair forwards to
 * base.Channel. A private OnBegin/OnEnd pair converts between those calls and the object arrays
 * that ClientBase.InvokeAsync works with. A public XxxAsync method feeds both to InvokeAsync and
 * later raises the matching XxxCompleted event. The delegates handed to InvokeAsync are created on
 * the first call of each operation and reused by later calls on the same client.
 */
namespace ManagementServer.ManagementService {
    using System;
    
    
    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<IManagementService>, IManagementService, IManagementServiceClient, System.ServiceModel.ICommunicationObject {

        /// <summary>
        /// Takes its callback handler from the caller's InstanceContext and uses the default
        /// endpoint configuration for the contract. Unlike the private overloads below, this
        /// constructor does not set useGeneratedCallback, because the caller built the callback
        /// object.
        /// </summary>
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }

        /// <summary>
        /// Selects a named endpoint from the application configuration. The callback
        /// InstanceContext still comes from the caller.
        /// </summary>
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }

        /// <summary>
        /// The string remoteAddress replaces the address of the named configured endpoint, while
        /// that endpoint's binding and other settings are kept.
        /// </summary>
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) :
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }

        /// <summary>
        /// Same as the string overload, but the address is given as an EndpointAddress, which can
        /// also carry identity and headers along with the URI.
        /// </summary>
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }

        /// <summary>
        /// Builds the endpoint entirely in code from the given binding and address, so no
        /// configuration lookup by name takes place.
        /// </summary>
        public ManagementServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }

        /// <summary>
        /// Lets callers who only name an endpoint skip building an InstanceContext: a new
        /// ManagementServiceClientCallback is supplied, and construction continues in the private
        /// overload below.
        /// </summary>
        public ManagementServiceClient(string endpointConfigurationName) : 
                this(new ManagementServiceClientCallback(), endpointConfigurationName) {
        }
        
        /// <summary>
        /// Wraps the callback object in an InstanceContext and chains to the public constructor
        /// that takes an InstanceContext and a configuration name. The body runs only after that
        /// base construction has finished.
        /// </summary>
        private ManagementServiceClient(ManagementServiceClientCallback callbackImpl, string endpointConfigurationName) : 
                this(new System.ServiceModel.InstanceContext(callbackImpl), endpointConfigurationName) {
            // Records that the callback object was created by this class rather than handed in by
            // the caller.
            this.useGeneratedCallback = true;
            // Gives the callback object a reference back to this client. This call has to sit in
            // the body: `this` cannot be passed as an argument inside a constructor initializer,
            // and the callback must exist before the InstanceContext that wraps it.
            callbackImpl.Initialize(this);
        }

        /// <summary>
        /// Code-only binding and address combined with a generated callback. It follows the same
        /// two-step chain as the configuration-name overload.
        /// </summary>
        public ManagementServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                this(new ManagementServiceClientCallback(), binding, remoteAddress) {
        }
        
        /// <summary>
        /// Same pattern as the private configuration-name overload: wrap the callback, chain to the
        /// binding-and-address constructor, then flag the callback and link it back to this client.
        /// </summary>
        private ManagementServiceClient(ManagementServiceClientCallback callbackImpl, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                this(new System.ServiceModel.InstanceContext(callbackImpl), binding, remoteAddress) {
            this.useGeneratedCallback = true;
            callbackImpl.Initialize(this);
        }

        /// <summary>
        /// Parameterless form: a generated callback plus the default endpoint configuration for the
        /// contract.
        /// </summary>
        public ManagementServiceClient() : 
                this(new ManagementServiceClientCallback()) {
        }
        
        /// <summary>
        /// Third private link of the same chain. It sets the flag and initializes the callback
        /// after the base client exists.
        /// </summary>
        private ManagementServiceClient(ManagementServiceClientCallback callbackImpl) : 
                this(new System.ServiceModel.InstanceContext(callbackImpl)) {
            this.useGeneratedCallback = true;
            callbackImpl.Initialize(this);
        }

        /// <summary>
        /// Gives access to the cookie store that an HTTP channel keeps for this client, looked up
        /// on the inner channel each time rather than cached.
        /// </summary>
        public System.Net.CookieContainer CookieContainer {
            get {
                // GetProperty returns null when the channel stack has no cookie container manager,
                // which depends on how the binding was built.
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    // The getter does not throw on such bindings; it reports the absence as null.
                    return null;
                }
            }
            // The setter is stricter than the getter.
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    // Without a manager there is nowhere to store the container, so assigning one
                    // throws instead of silently dropping it.
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        /// <summary>
        /// Raised after TestEmailSettingsAsync finishes, fails or is cancelled. The args are built
        /// from the one-element array returned by OnEndTestEmailSettings, so they carry the bool
        /// from the service.
        /// </summary>
        public event System.EventHandler<TestEmailSettingsCompletedEventArgs> TestEmailSettingsCompleted;
        
        /// <summary>
        /// Operations whose End method returns void use the plain AsyncCompletedEventArgs, which
        /// carries only the error, the cancellation flag and the user state.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UnsubscribeCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateAgentCompleted;
        
        /// <summary>
        /// The typed args receive the array from OnEndUpdateAgentDevice, whose single element is
        /// the AgentDevice returned by EndUpdateAgentDevice.
        /// </summary>
        public event System.EventHandler<UpdateAgentDeviceCompletedEventArgs> UpdateAgentDeviceCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateApplicationSettingsCompleted;
        
        /// <summary>
        /// Its args wrap the ApplicationInformation result that EndUpdateBackupClientLicenseKey
        /// returns.
        /// </summary>
        public event System.EventHandler<UpdateBackupClientLicenseKeyCompletedEventArgs> UpdateBackupClientLicenseKeyCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateBackupPolicyCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateBackupPolicyForAgentCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateBackupPolicyForGroupCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateCustomSelectionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateCustomSelectionPathCompleted;
        
        public event System.EventHandler<UpdateGroupCompletedEventArgs> UpdateGroupCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateRoleCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateUserCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateHypervisorCompleted;

        public event System.EventHandler<GetBackupJobs2CompletedEventArgs> GetBackupJobs2Completed;
        
        public event System.EventHandler<GetActiveRestoreJobCompletedEventArgs> GetActiveRestoreJobCompleted;

        public event System.EventHandler<AddJobCompletedEventArgs> AddJobCompleted;
        
        public event System.EventHandler<GetJobCompletedEventArgs> GetJobCompleted;
        
        public event System.EventHandler<GetRunningJobCompletedEventArgs> GetRunningJobCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateJobCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteJobCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StartBackupJobCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ActivateClientBackupPolicyCompleted;
        
        public event System.EventHandler<ActivateLicenseCompletedEventArgs> ActivateLicenseCompleted;
        
        public event System.EventHandler<AddAgentDeviceCompletedEventArgs> AddAgentDeviceCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddBackupPolicyToAgentCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddBackupPolicyToGroupCompleted;

        public event System.EventHandler<AddCustomSelectionCompletedEventArgs> AddCustomSelectionCompleted;

        public event System.EventHandler<AddCustomSelectionPathCompletedEventArgs> AddCustomSelectionPathCompleted;

        public event System.EventHandler<AddGroupCompletedEventArgs> AddGroupCompleted;

        public event System.EventHandler<AddRoleCompletedEventArgs> AddRoleCompleted;

        public event System.EventHandler<AddUserCompletedEventArgs> AddUserCompleted;

        public event System.EventHandler<AddHypervisorCompletedEventArgs> AddHypervisorCompleted;

        public event System.EventHandler<AuthenticateUserCompletedEventArgs> AuthenticateUserCompleted;
        
        public event System.EventHandler<BackupPolicyExistsCompletedEventArgs> BackupPolicyExistsCompleted;
        
        public event System.EventHandler<ChangeUserPasswordCompletedEventArgs> ChangeUserPasswordCompleted;
        
        public event System.EventHandler<CheckDeviceCredentialCompletedEventArgs> CheckDeviceCredentialCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateAgentNoteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateBackupPolicyCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateBackupPolicyForAgentCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateBackupPolicyForGroupCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CreateGroupNoteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAgentByIdCompleted;
        
        public event System.EventHandler<DeleteAgentDeviceCompletedEventArgs> DeleteAgentDeviceCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAgentJobHistoryCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAgentNoteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAllCustomSelectionPathsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteBackupPolicyCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteBackupPolicyForAgentCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteBackupPolicyForGroupCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteCustomSelectionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteCustomSelectionPathCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteGroupCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteGroupNoteCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteRoleCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteUserCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteHypervisorCompleted;

        public event System.EventHandler<EmptyAgentXspDeviceTemporaryFolderCompletedEventArgs> EmptyAgentXspDeviceTemporaryFolderCompleted;
        
        public event System.EventHandler<GetAgentActiveJobCompletedEventArgs> GetAgentActiveJobCompleted;
        
        public event System.EventHandler<GetAgentByIdCompletedEventArgs> GetAgentByIdCompleted;
        
        public event System.EventHandler<GetAgentDevicesCompletedEventArgs> GetAgentDevicesCompleted;
        
        public event System.EventHandler<GetAgentJobHistoryCompletedEventArgs> GetAgentJobHistoryCompleted;
        
        public event System.EventHandler<GetAgentJobLogCompletedEventArgs> GetAgentJobLogCompleted;
        
        public event System.EventHandler<GetAgentNoteCompletedEventArgs> GetAgentNoteCompleted;
        
        public event System.EventHandler<GetAllActiveJobsCompletedEventArgs> GetAllActiveJobsCompleted;
        
        public event System.EventHandler<GetAllAgentNotesCompletedEventArgs> GetAllAgentNotesCompleted;
        
        public event System.EventHandler<GetAllAgentsCompletedEventArgs> GetAllAgentsCompleted;
        
        public event System.EventHandler<GetAllAgentsLastJobHistoryCompletedEventArgs> GetAllAgentsLastJobHistoryCompleted;
        
        public event System.EventHandler<GetAllGroupNotesCompletedEventArgs> GetAllGroupNotesCompleted;
        
        public event System.EventHandler<GetAllGroupsCompletedEventArgs> GetAllGroupsCompleted;

        public event System.EventHandler<GetAllRolesCompletedEventArgs> GetAllRolesCompleted;

        public event System.EventHandler<GetAllUsersCompletedEventArgs> GetAllUsersCompleted;

        public event System.EventHandler<GetAllUsersForGroupCompletedEventArgs> GetAllUsersForGroupCompleted;

        public event System.EventHandler<GetApplicationSettingsCompletedEventArgs> GetApplicationSettingsCompleted;
        
        public event System.EventHandler<GetBackupDestinationObjectsCompletedEventArgs> GetBackupDestinationObjectsCompleted;
        
        public event System.EventHandler<GetBackupPoliciesCompletedEventArgs> GetBackupPoliciesCompleted;
        
        public event System.EventHandler<GetBackupPoliciesForGroupCompletedEventArgs> GetBackupPoliciesForGroupCompleted;
        
        public event System.EventHandler<GetBackupPolicyCompletedEventArgs> GetBackupPolicyCompleted;
        
        public event System.EventHandler<GetBackupPolicyForAgentCompletedEventArgs> GetBackupPolicyForAgentCompleted;
        
        public event System.EventHandler<GetBackupPolicyForGroupCompletedEventArgs> GetBackupPolicyForGroupCompleted;
        
        public event System.EventHandler<GetBackupSourceObjectsCompletedEventArgs> GetBackupSourceObjectsCompleted;
        
        public event System.EventHandler<GetClientBackupPoliciesCompletedEventArgs> GetClientBackupPoliciesCompleted;
        
        public event System.EventHandler<GetConnectedAgentsCompletedEventArgs> GetConnectedAgentsCompleted;
        
        public event System.EventHandler<GetCurrentStatusAndAlertsForUserCompletedEventArgs> GetCurrentStatusAndAlertsForUserCompleted;
        
        public event System.EventHandler<GetCustomSelectionPathsCompletedEventArgs> GetCustomSelectionPathsCompleted;
        
        public event System.EventHandler<GetCustomSelectionsCompletedEventArgs> GetCustomSelectionsCompleted;
        
        public event System.EventHandler<GetGroupByIdCompletedEventArgs> GetGroupByIdCompleted;
        
        public event System.EventHandler<GetGroupNoteCompletedEventArgs> GetGroupNoteCompleted;
        
        public event System.EventHandler<GetJobHistoriesCompletedEventArgs> GetJobHistoriesCompleted;
        
        public event System.EventHandler<GetLicenseCompletedEventArgs> GetLicenseCompleted;
        
        public event System.EventHandler<GetRestoreMediaListCompletedEventArgs> GetRestoreMediaListCompleted;
        
        public event System.EventHandler<GetRestoreObjectsCompletedEventArgs> GetRestoreObjectsCompleted;
        
        public event System.EventHandler<GetRoleCompletedEventArgs> GetRoleCompleted;
        
        public event System.EventHandler<GetUserCompletedEventArgs> GetUserCompleted;
        
        public event System.EventHandler<GetUserByIdCompletedEventArgs> GetUserByIdCompleted;
        
        public event System.EventHandler<GetUserPasswordHintCompletedEventArgs> GetUserPasswordHintCompleted;

        public event System.EventHandler<GetHypervisorsCompletedEventArgs> GetHypervisorsCompleted;

        public event System.EventHandler<GetVirtualObjectsCompletedEventArgs> GetVirtualObjectsCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetBackupPolicyForAgentCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetBackupPolicyForGroupCompleted;

        public event System.EventHandler<RestartBackupServiceCompletedEventArgs> RestartBackupServiceCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SendMessageCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StartBackupPolicyCompleted;
        
        public event System.EventHandler<StartRestoreJobCompletedEventArgs> StartRestoreJobCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> StopJobCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SubscribeCompleted;
        
        public event System.EventHandler<TestCredentialsCompletedEventArgs> TestCredentialsCompleted;
        
        public event System.EventHandler<UpdateLicenseReceivedEventArgs> UpdateLicenseReceived;
        
        public event System.EventHandler<OnAgentConnectedReceivedEventArgs> OnAgentConnectedReceived;
        
        public event System.EventHandler<OnAgentDisconnectedReceivedEventArgs> OnAgentDisconnectedReceived;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        /// <summary>
        /// Explicit interface member, hidden from IntelliSense by EditorBrowsable(Advanced). It
        /// passes the call straight to the channel proxy, which sends the request and returns an
        /// IAsyncResult. That IAsyncResult must later be given to EndTestEmailSettings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginTestEmailSettings(System.Guid agentGuid, BasePolicySettings settings, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTestEmailSettings(agentGuid, settings, callback, asyncState);
        }
        
        /// <summary>
        /// Following the Begin/End pattern, this waits for the reply if it has not arrived yet,
        /// returns the service's bool, and rethrows any fault or communication error from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IManagementService.EndTestEmailSettings(System.IAsyncResult result) {
            return base.Channel.EndTestEmailSettings(result);
        }
        
        /// <summary>
        /// BeginOperationDelegate target used by InvokeAsync. It unpacks the argument array in the
        /// order TestEmailSettingsAsync packed it: index 0 is the agent Guid and index 1 is the
        /// settings. It calls through the interface cast because the Begin method is implemented
        /// explicitly and cannot be reached on this without the cast.
        /// </summary>
        private System.IAsyncResult OnBeginTestEmailSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Runs before the request is sent, so whatever VerifyCallbackEvents checks is checked
            // at the start of every operation, not once at construction.
            this.VerifyCallbackEvents();
            // Unboxing cast to Guid; it succeeds because the public overloads always put a Guid at
            // index 0.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            BasePolicySettings settings = ((BasePolicySettings)(inValues[1]));
            return ((IManagementService)(this)).BeginTestEmailSettings(agentGuid, settings, callback, asyncState);
        }
        
        /// <summary>
        /// EndOperationDelegate target that InvokeAsync calls once the Begin call completes. The
        /// array returned here becomes Results of the completion args. If EndTestEmailSettings
        /// throws, InvokeAsync passes the exception on as the completion Error instead.
        /// </summary>
        private object[] OnEndTestEmailSettings(System.IAsyncResult result) {
            bool retVal = ((IManagementService)(this)).EndTestEmailSettings(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// SendOrPostCallback target that InvokeAsync posts through the AsyncOperation it created
        /// when the call started. Handlers therefore run on the caller's synchronization context,
        /// such as a UI thread, rather than on the thread that received the reply.
        /// </summary>
        private void OnTestEmailSettingsCompleted(object state) {
            // With no subscribers the completion is dropped, including any error the call
            // produced.
            if ((this.TestEmailSettingsCompleted != null)) {
                // InvokeAsync posts an InvokeAsyncCompletedEventArgs as the state, so this cast
                // matches what it receives.
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Results is passed on as a whole. When Error is set, Results may be null, so
                // handlers should check Error before reading the result.
                this.TestEmailSettingsCompleted(this, new TestEmailSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with no user state. When several calls are in flight, a null userState leaves
        /// the completion handler with no way to tell them apart.
        /// </summary>
        public void TestEmailSettingsAsync(System.Guid agentGuid, BasePolicySettings settings) {
            this.TestEmailSettingsAsync(agentGuid, settings, null);
        }
        
        /// <summary>
        /// Creates the three delegates on first use and keeps them in fields for later calls. The
        /// null checks are not synchronized, so two threads making the first call together may each
        /// create an instance; both point at the same method.
        /// </summary>
        public void TestEmailSettingsAsync(System.Guid agentGuid, BasePolicySettings settings, object userState) {
            if ((this.onBeginTestEmailSettingsDelegate == null)) {
                this.onBeginTestEmailSettingsDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginTestEmailSettings);
            }
            if ((this.onEndTestEmailSettingsDelegate == null)) {
                this.onEndTestEmailSettingsDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndTestEmailSettings);
            }
            if ((this.onTestEmailSettingsCompletedDelegate == null)) {
                this.onTestEmailSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnTestEmailSettingsCompleted);
            }
            // InvokeAsync ties the current synchronization context to userState, invokes the Begin
            // delegate with this argument array, later invokes the End delegate, and finally posts
            // the completion delegate. This method returns as soon as the request has been
            // started.
            base.InvokeAsync(this.onBeginTestEmailSettingsDelegate, new object[] {
                        agentGuid,
                        settings}, this.onEndTestEmailSettingsDelegate, this.onTestEmailSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes nothing besides the AsyncCallback and state, so no argument values travel on its
        /// async path.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUnsubscribe(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnsubscribe(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUnsubscribe(System.IAsyncResult result) {
            base.Channel.EndUnsubscribe(result);
        }
        
        /// <summary>
        /// inValues is never read here; UnsubscribeAsync passes null for it.
        /// </summary>
        private System.IAsyncResult OnBeginUnsubscribe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            return ((IManagementService)(this)).BeginUnsubscribe(callback, asyncState);
        }
        
        /// <summary>
        /// EndUnsubscribe yields no value, so there are no Results to return. The End call is still
        /// required so that a service fault reaches the completion Error.
        /// </summary>
        private object[] OnEndUnsubscribe(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUnsubscribe(result);
            return null;
        }
        
        /// <summary>
        /// Plain AsyncCompletedEventArgs is used because the operation has no result to carry.
        /// </summary>
        private void OnUnsubscribeCompleted(object state) {
            if ((this.UnsubscribeCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UnsubscribeCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// No-argument convenience form; it forwards a null user state.
        /// </summary>
        public void UnsubscribeAsync() {
            this.UnsubscribeAsync(null);
        }
        
        public void UnsubscribeAsync(object userState) {
            if ((this.onBeginUnsubscribeDelegate == null)) {
                this.onBeginUnsubscribeDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginUnsubscribe);
            }
            if ((this.onEndUnsubscribeDelegate == null)) {
                this.onEndUnsubscribeDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndUnsubscribe);
            }
            if ((this.onUnsubscribeCompletedDelegate == null)) {
                this.onUnsubscribeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnsubscribeCompleted);
            }
            // Passing null as the argument array matches OnBeginUnsubscribe, which never indexes
            // it.
            base.InvokeAsync(this.onBeginUnsubscribeDelegate, null, this.onEndUnsubscribeDelegate, this.onUnsubscribeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the whole Agent object in one request. EndUpdateAgent returns void, so nothing
        /// about the stored agent comes back.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateAgent(Agent agentToUpdate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateAgent(agentToUpdate, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateAgent(System.IAsyncResult result) {
            base.Channel.EndUpdateAgent(result);
        }
        
        /// <summary>
        /// Reads the single argument at index 0, where UpdateAgentAsync placed it, then starts the
        /// request through the explicit interface member.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateAgent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            Agent agentToUpdate = ((Agent)(inValues[0]));
            return ((IManagementService)(this)).BeginUpdateAgent(agentToUpdate, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call for its side effect of surfacing errors; returning null leaves
        /// Results empty for the void operation.
        /// </summary>
        private object[] OnEndUpdateAgent(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateAgent(result);
            return null;
        }
        
        /// <summary>
        /// Raises UpdateAgentCompleted carrying only error, cancellation and user state, because
        /// the operation has no return value.
        /// </summary>
        private void OnUpdateAgentCompleted(object state) {
            if ((this.UpdateAgentCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateAgentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the userState overload with null.
        /// </summary>
        public void UpdateAgentAsync(Agent agentToUpdate) {
            this.UpdateAgentAsync(agentToUpdate, null);
        }
        
        /// <summary>
        /// Caches its begin, end and completion delegates in the same lazy way as the other
        /// XxxAsync methods, then packs agentToUpdate as the only element of the argument array.
        /// </summary>
        public void UpdateAgentAsync(Agent agentToUpdate, object userState) {
            if ((this.onBeginUpdateAgentDelegate == null)) {
                this.onBeginUpdateAgentDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginUpdateAgent);
            }
            if ((this.onEndUpdateAgentDelegate == null)) {
                this.onEndUpdateAgentDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndUpdateAgent);
            }
            if ((this.onUpdateAgentCompletedDelegate == null)) {
                this.onUpdateAgentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateAgentCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateAgentDelegate, new object[] {
                        agentToUpdate}, this.onEndUpdateAgentDelegate, this.onUpdateAgentCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike UpdateAgent, this operation has a typed reply: EndUpdateAgentDevice returns an
        /// AgentDevice.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateAgentDevice(System.Guid agentGuid, AgentDevice updatedDevice, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateAgentDevice(agentGuid, updatedDevice, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AgentDevice IManagementService.EndUpdateAgentDevice(System.IAsyncResult result) {
            return base.Channel.EndUpdateAgentDevice(result);
        }
        
        /// <summary>
        /// Index order must match UpdateAgentDeviceAsync: index 0 is the agent Guid and index 1 is
        /// the updated device. Swapping them in either place would make the unboxing or the
        /// reference cast throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateAgentDevice(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            AgentDevice updatedDevice = ((AgentDevice)(inValues[1]));
            return ((IManagementService)(this)).BeginUpdateAgentDevice(agentGuid, updatedDevice, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned AgentDevice as the single element of Results, which
        /// UpdateAgentDeviceCompletedEventArgs receives on the caller's context.
        /// </summary>
        private object[] OnEndUpdateAgentDevice(System.IAsyncResult result) {
            AgentDevice retVal = ((IManagementService)(this)).EndUpdateAgentDevice(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Typed args are built from e.Results, so handlers get the AgentDevice through them rather
        /// than through the plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnUpdateAgentDeviceCompleted(object state) {
            if ((this.UpdateAgentDeviceCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateAgentDeviceCompleted(this, new UpdateAgentDeviceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience form that supplies a null user state.
        /// </summary>
        public void UpdateAgentDeviceAsync(System.Guid agentGuid, AgentDevice updatedDevice) {
            this.UpdateAgentDeviceAsync(agentGuid, updatedDevice, null);
        }
        
        /// <summary>
        /// The argument array is built in the same Guid-then-device order that
        /// OnBeginUpdateAgentDevice reads back.
        /// </summary>
        public void UpdateAgentDeviceAsync(System.Guid agentGuid, AgentDevice updatedDevice, object userState) {
            if ((this.onBeginUpdateAgentDeviceDelegate == null)) {
                this.onBeginUpdateAgentDeviceDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginUpdateAgentDevice);
            }
            if ((this.onEndUpdateAgentDeviceDelegate == null)) {
                this.onEndUpdateAgentDeviceDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndUpdateAgentDevice);
            }
            if ((this.onUpdateAgentDeviceCompletedDelegate == null)) {
                this.onUpdateAgentDeviceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateAgentDeviceCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateAgentDeviceDelegate, new object[] {
                        agentGuid,
                        updatedDevice}, this.onEndUpdateAgentDeviceDelegate, this.onUpdateAgentDeviceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the complete ApplicationSettings object; the void End method means no settings are
        /// returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateApplicationSettings(ApplicationSettings updatedSettings, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateApplicationSettings(updatedSettings, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateApplicationSettings(System.IAsyncResult result) {
            base.Channel.EndUpdateApplicationSettings(result);
        }
        
        /// <summary>
        /// Unpacks the settings from index 0 before starting the request, after the same per-call
        /// VerifyCallbackEvents check as the other operations.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateApplicationSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            ApplicationSettings updatedSettings = ((ApplicationSettings)(inValues[0]));
            return ((IManagementService)(this)).BeginUpdateApplicationSettings(updatedSettings, callback, asyncState);
        }
        
        /// <summary>
        /// Null result array because the operation returns nothing; errors still reach the handler
        /// through InvokeAsync.
        /// </summary>
        private object[] OnEndUpdateApplicationSettings(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateApplicationSettings(result);
            return null;
        }
        
        /// <summary>
        /// Event args carry no payload, only the completion status and the user state passed to
        /// UpdateApplicationSettingsAsync.
        /// </summary>
        private void OnUpdateApplicationSettingsCompleted(object state) {
            if ((this.UpdateApplicationSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateApplicationSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates to the userState overload with null.
        /// </summary>
        public void UpdateApplicationSettingsAsync(ApplicationSettings updatedSettings) {
            this.UpdateApplicationSettingsAsync(updatedSettings, null);
        }
        
        /// <summary>
        /// Reuses its three cached delegates after the first call and passes updatedSettings as the
        /// single argument.
        /// </summary>
        public void UpdateApplicationSettingsAsync(ApplicationSettings updatedSettings, object userState) {
            if ((this.onBeginUpdateApplicationSettingsDelegate == null)) {
                this.onBeginUpdateApplicationSettingsDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginUpdateApplicationSettings);
            }
            if ((this.onEndUpdateApplicationSettingsDelegate == null)) {
                this.onEndUpdateApplicationSettingsDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndUpdateApplicationSettings);
            }
            if ((this.onUpdateApplicationSettingsCompletedDelegate == null)) {
                this.onUpdateApplicationSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateApplicationSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateApplicationSettingsDelegate, new object[] {
                        updatedSettings}, this.onEndUpdateApplicationSettingsDelegate, this.onUpdateApplicationSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends an agent Guid and a license key string. The reply is typed, so this operation gets
        /// its own completed-args type instead of the plain one.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateBackupClientLicenseKey(System.Guid agentGuid, string licenseKey, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateBackupClientLicenseKey(agentGuid, licenseKey, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ApplicationInformation from the service and rethrows any fault raised by the
        /// call, the same way the other End methods do.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ApplicationInformation IManagementService.EndUpdateBackupClientLicenseKey(System.IAsyncResult result) {
            return base.Channel.EndUpdateBackupClientLicenseKey(result);
        }
    }
}
