#pragma warning disable 1591

namespace ManagementServer.ManagementService {
    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<IManagementService>, IManagementService, IManagementServiceClient {

        /// <summary>
        /// Begin adapter that InvokeAsync calls with the array built by
        /// UpdateBackupClientLicenseKeyAsync; index 0 must hold a Guid and index 1 a string, or the
        /// casts below throw.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateBackupClientLicenseKey(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Runs before any request is started, so whatever it checks happens on the calling
            // path of every OnBegin adapter in this class.
            VerifyCallbackEvents();
            // Unboxes the Guid; a null or non-Guid element here raises an exception instead of
            // sending the request.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            string licenseKey = ((string)(inValues[1]));
            // Calling through the interface is required because BeginUpdateBackupClientLicenseKey
            // is implemented explicitly and is not reachable as a plain instance method.
            return ((IManagementService)(this)).BeginUpdateBackupClientLicenseKey(agentGuid, licenseKey, callback, asyncState);
        }

        /// <summary>
        /// End adapter that InvokeAsync runs once the request finishes; the array it returns is
        /// what the completion callback later sees as e.Results.
        /// </summary>
        private object[] OnEndUpdateBackupClientLicenseKey(System.IAsyncResult result) {
            ApplicationInformation retVal = ((IManagementService)(this)).EndUpdateBackupClientLicenseKey(result);
            // Element 0 carries the returned ApplicationInformation, so the completed-event args
            // built from e.Results read the value at that position.
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Completion callback that InvokeAsync posts through the synchronization context captured
        /// when UpdateBackupClientLicenseKeyAsync was called, so handlers run on that context, for
        /// example a UI thread.
        /// </summary>
        private void OnUpdateBackupClientLicenseKeyCompleted(object state) {
            // With no subscriber the result and any error in e.Error are dropped without being
            // observed or rethrown.
            if ((this.UpdateBackupClientLicenseKeyCompleted != null)) {
                // InvokeAsync always posts this event-args type as the state object, so the cast
                // matches what the base class supplies.
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Passes the results array together with error, cancellation flag and the caller's
                // userState so handlers can tell concurrent calls apart.
                this.UpdateBackupClientLicenseKeyCompleted(this, new UpdateBackupClientLicenseKeyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that starts the call with a null userState; completion handlers
        /// then see UserState as null.
        /// </summary>
        public void UpdateBackupClientLicenseKeyAsync(System.Guid agentGuid, string licenseKey) {
            this.UpdateBackupClientLicenseKeyAsync(agentGuid, licenseKey, null);
        }

        /// <summary>
        /// Lazily creates the three adapter delegates on first use and stores them in instance
        /// fields so later calls reuse the same delegate objects.
        /// </summary>
        public void UpdateBackupClientLicenseKeyAsync(System.Guid agentGuid, string licenseKey, object userState) {
            if ((this.onBeginUpdateBackupClientLicenseKeyDelegate == null)) {
                this.onBeginUpdateBackupClientLicenseKeyDelegate = new BeginOperationDelegate(this.OnBeginUpdateBackupClientLicenseKey);
            }
            if ((this.onEndUpdateBackupClientLicenseKeyDelegate == null)) {
                this.onEndUpdateBackupClientLicenseKeyDelegate = new EndOperationDelegate(this.OnEndUpdateBackupClientLicenseKey);
            }
            if ((this.onUpdateBackupClientLicenseKeyCompletedDelegate == null)) {
                this.onUpdateBackupClientLicenseKeyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateBackupClientLicenseKeyCompleted);
            }
            // The array order here (agentGuid, then licenseKey) is the contract
            // OnBeginUpdateBackupClientLicenseKey relies on when it reads indices 0 and 1.
            base.InvokeAsync(this.onBeginUpdateBackupClientLicenseKeyDelegate, new object[] {
                        agentGuid,
                        licenseKey}, this.onEndUpdateBackupClientLicenseKeyDelegate, this.onUpdateBackupClientLicenseKeyCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit implementation hidden from editor member lists; it forwards straight to the
        /// channel, which performs the actual service call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateBackupPolicy(BackupPolicy policy, bool applyChangesToGroupsAndAgents, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateBackupPolicy(policy, applyChangesToGroupsAndAgents, callback, asyncState);
        }

        /// <summary>
        /// Blocks until the call started by the matching Begin finishes and rethrows any fault
        /// raised by the service; it has no return value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateBackupPolicy(System.IAsyncResult result) {
            base.Channel.EndUpdateBackupPolicy(result);
        }

        /// <summary>
        /// Reads the policy from index 0 and the flag from index 1, matching the order
        /// UpdateBackupPolicyAsync packs them in.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateBackupPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            BackupPolicy policy = ((BackupPolicy)(inValues[0]));
            // The flag arrives boxed as a bool; unboxing to any other type here would throw
            // InvalidCastException.
            bool applyChangesToGroupsAndAgents = ((bool)(inValues[1]));
            return ((IManagementService)(this)).BeginUpdateBackupPolicy(policy, applyChangesToGroupsAndAgents, callback, asyncState);
        }

        /// <summary>
        /// Calls End only to complete the call and surface faults; returning null means the
        /// completed event gets no Results array.
        /// </summary>
        private object[] OnEndUpdateBackupPolicy(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateBackupPolicy(result);
            return null;
        }

        /// <summary>
        /// Raised with plain AsyncCompletedEventArgs because the operation returns nothing, so
        /// handlers only inspect Error, Cancelled and UserState.
        /// </summary>
        private void OnUpdateBackupPolicyCompleted(object state) {
            if ((this.UpdateBackupPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateBackupPolicyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateBackupPolicyAsync(BackupPolicy policy, bool applyChangesToGroupsAndAgents) {
            this.UpdateBackupPolicyAsync(policy, applyChangesToGroupsAndAgents, null);
        }

        /// <summary>
        /// Same lazy-cache-then-InvokeAsync sequence as the license-key call; the two-element array
        /// is policy at 0, flag at 1.
        /// </summary>
        public void UpdateBackupPolicyAsync(BackupPolicy policy, bool applyChangesToGroupsAndAgents, object userState) {
            if ((this.onBeginUpdateBackupPolicyDelegate == null)) {
                this.onBeginUpdateBackupPolicyDelegate = new BeginOperationDelegate(this.OnBeginUpdateBackupPolicy);
            }
            if ((this.onEndUpdateBackupPolicyDelegate == null)) {
                this.onEndUpdateBackupPolicyDelegate = new EndOperationDelegate(this.OnEndUpdateBackupPolicy);
            }
            if ((this.onUpdateBackupPolicyCompletedDelegate == null)) {
                this.onUpdateBackupPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateBackupPolicyCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateBackupPolicyDelegate, new object[] {
                        policy,
                        applyChangesToGroupsAndAgents}, this.onEndUpdateBackupPolicyDelegate, this.onUpdateBackupPolicyCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the agent-scoped policy update to the channel; agentId here is a long, unlike
        /// the Guid used by the license-key and hypervisor calls.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateBackupPolicyForAgent(long agentId, BackupPolicy policy, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateBackupPolicyForAgent(agentId, policy, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateBackupPolicyForAgent(System.IAsyncResult result) {
            base.Channel.EndUpdateBackupPolicyForAgent(result);
        }

        /// <summary>
        /// Unpacks agentId from index 0 and policy from index 1 as packed by
        /// UpdateBackupPolicyForAgentAsync.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateBackupPolicyForAgent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            // agentId was boxed from a long, so it must be unboxed as long; unboxing a boxed long
            // as int would throw.
            long agentId = ((long)(inValues[0]));
            BackupPolicy policy = ((BackupPolicy)(inValues[1]));
            return ((IManagementService)(this)).BeginUpdateBackupPolicyForAgent(agentId, policy, callback, asyncState);
        }

        /// <summary>
        /// Completes the void call; null is returned because there is no value to hand to the
        /// completed event.
        /// </summary>
        private object[] OnEndUpdateBackupPolicyForAgent(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateBackupPolicyForAgent(result);
            return null;
        }

        /// <summary>
        /// Skips the event when nobody subscribed, otherwise forwards error, cancellation and
        /// userState to the handlers.
        /// </summary>
        private void OnUpdateBackupPolicyForAgentCompleted(object state) {
            if ((this.UpdateBackupPolicyForAgentCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateBackupPolicyForAgentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateBackupPolicyForAgentAsync(long agentId, BackupPolicy policy) {
            this.UpdateBackupPolicyForAgentAsync(agentId, policy, null);
        }

        /// <summary>
        /// Builds the adapters once, then starts the call; after the first call the null checks
        /// fall through and only InvokeAsync runs.
        /// </summary>
        public void UpdateBackupPolicyForAgentAsync(long agentId, BackupPolicy policy, object userState) {
            if ((this.onBeginUpdateBackupPolicyForAgentDelegate == null)) {
                this.onBeginUpdateBackupPolicyForAgentDelegate = new BeginOperationDelegate(this.OnBeginUpdateBackupPolicyForAgent);
            }
            if ((this.onEndUpdateBackupPolicyForAgentDelegate == null)) {
                this.onEndUpdateBackupPolicyForAgentDelegate = new EndOperationDelegate(this.OnEndUpdateBackupPolicyForAgent);
            }
            if ((this.onUpdateBackupPolicyForAgentCompletedDelegate == null)) {
                this.onUpdateBackupPolicyForAgentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateBackupPolicyForAgentCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateBackupPolicyForAgentDelegate, new object[] {
                        agentId,
                        policy}, this.onEndUpdateBackupPolicyForAgentDelegate, this.onUpdateBackupPolicyForAgentCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the group-scoped policy update with its three arguments unchanged to the
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateBackupPolicyForGroup(long groupId, BackupPolicy policy, bool applyChangesToSubgroupsAndAgents, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateBackupPolicyForGroup(groupId, policy, applyChangesToSubgroupsAndAgents, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateBackupPolicyForGroup(System.IAsyncResult result) {
            base.Channel.EndUpdateBackupPolicyForGroup(result);
        }

        /// <summary>
        /// Reads three values whose positions are fixed by UpdateBackupPolicyForGroupAsync:
        /// groupId, policy, then the subgroup flag.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateBackupPolicyForGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            long groupId = ((long)(inValues[0]));
            BackupPolicy policy = ((BackupPolicy)(inValues[1]));
            // For example, an array of {42L, policy, true} yields groupId 42, the given policy and
            // applyChangesToSubgroupsAndAgents true; swapping the last two elements would make
            // this unbox a BackupPolicy as bool and throw.
            bool applyChangesToSubgroupsAndAgents = ((bool)(inValues[2]));
            return ((IManagementService)(this)).BeginUpdateBackupPolicyForGroup(groupId, policy, applyChangesToSubgroupsAndAgents, callback, asyncState);
        }

        /// <summary>
        /// Void completion; the null return leaves e.Results null for the group completed event.
        /// </summary>
        private object[] OnEndUpdateBackupPolicyForGroup(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateBackupPolicyForGroup(result);
            return null;
        }

        private void OnUpdateBackupPolicyForGroupCompleted(object state) {
            if ((this.UpdateBackupPolicyForGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateBackupPolicyForGroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the group update with a null userState, delegating to the four-argument overload.
        /// </summary>
        public void UpdateBackupPolicyForGroupAsync(long groupId, BackupPolicy policy, bool applyChangesToSubgroupsAndAgents) {
            this.UpdateBackupPolicyForGroupAsync(groupId, policy, applyChangesToSubgroupsAndAgents, null);
        }

        public void UpdateBackupPolicyForGroupAsync(long groupId, BackupPolicy policy, bool applyChangesToSubgroupsAndAgents, object userState) {
            if ((this.onBeginUpdateBackupPolicyForGroupDelegate == null)) {
                this.onBeginUpdateBackupPolicyForGroupDelegate = new BeginOperationDelegate(this.OnBeginUpdateBackupPolicyForGroup);
            }
            if ((this.onEndUpdateBackupPolicyForGroupDelegate == null)) {
                this.onEndUpdateBackupPolicyForGroupDelegate = new EndOperationDelegate(this.OnEndUpdateBackupPolicyForGroup);
            }
            if ((this.onUpdateBackupPolicyForGroupCompletedDelegate == null)) {
                this.onUpdateBackupPolicyForGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateBackupPolicyForGroupCompleted);
            }
            // Packs three elements in the order the Begin adapter expects; changing this order
            // requires changing the indices in OnBeginUpdateBackupPolicyForGroup too.
            base.InvokeAsync(this.onBeginUpdateBackupPolicyForGroupDelegate, new object[] {
                        groupId,
                        policy,
                        applyChangesToSubgroupsAndAgents}, this.onEndUpdateBackupPolicyForGroupDelegate, this.onUpdateBackupPolicyForGroupCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the custom selection update to the channel and returns its async result for the
        /// matching End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateCustomSelection(custom_selection customSelectionToUpdate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateCustomSelection(customSelectionToUpdate, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateCustomSelection(System.IAsyncResult result) {
            base.Channel.EndUpdateCustomSelection(result);
        }

        /// <summary>
        /// Single-argument adapter; index 0 must be a custom_selection or null, since a
        /// reference-type cast accepts null.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateCustomSelection(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            custom_selection customSelectionToUpdate = ((custom_selection)(inValues[0]));
            return ((IManagementService)(this)).BeginUpdateCustomSelection(customSelectionToUpdate, callback, asyncState);
        }

        /// <summary>
        /// Ends the void call and returns null, so no result array reaches the completed event.
        /// </summary>
        private object[] OnEndUpdateCustomSelection(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateCustomSelection(result);
            return null;
        }

        /// <summary>
        /// Fires UpdateCustomSelectionCompleted on the captured context if any handler is attached.
        /// </summary>
        private void OnUpdateCustomSelectionCompleted(object state) {
            if ((this.UpdateCustomSelectionCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateCustomSelectionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateCustomSelectionAsync(custom_selection customSelectionToUpdate) {
            this.UpdateCustomSelectionAsync(customSelectionToUpdate, null);
        }

        /// <summary>
        /// Wraps the single argument in a one-element array after ensuring the adapter delegates
        /// exist.
        /// </summary>
        public void UpdateCustomSelectionAsync(custom_selection customSelectionToUpdate, object userState) {
            if ((this.onBeginUpdateCustomSelectionDelegate == null)) {
                this.onBeginUpdateCustomSelectionDelegate = new BeginOperationDelegate(this.OnBeginUpdateCustomSelection);
            }
            if ((this.onEndUpdateCustomSelectionDelegate == null)) {
                this.onEndUpdateCustomSelectionDelegate = new EndOperationDelegate(this.OnEndUpdateCustomSelection);
            }
            if ((this.onUpdateCustomSelectionCompletedDelegate == null)) {
                this.onUpdateCustomSelectionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateCustomSelectionCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateCustomSelectionDelegate, new object[] {
                        customSelectionToUpdate}, this.onEndUpdateCustomSelectionDelegate, this.onUpdateCustomSelectionCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the selection-path update to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateCustomSelectionPath(custom_selection_paths path, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateCustomSelectionPath(path, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateCustomSelectionPath(System.IAsyncResult result) {
            base.Channel.EndUpdateCustomSelectionPath(result);
        }

        /// <summary>
        /// Reads the path object from index 0 as packed by UpdateCustomSelectionPathAsync.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateCustomSelectionPath(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            custom_selection_paths path = ((custom_selection_paths)(inValues[0]));
            return ((IManagementService)(this)).BeginUpdateCustomSelectionPath(path, callback, asyncState);
        }

        /// <summary>
        /// Completes the call and surfaces faults; null return means no results for the event.
        /// </summary>
        private object[] OnEndUpdateCustomSelectionPath(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateCustomSelectionPath(result);
            return null;
        }

        /// <summary>
        /// Reports completion of the path update to subscribers, or does nothing when there are
        /// none.
        /// </summary>
        private void OnUpdateCustomSelectionPathCompleted(object state) {
            if ((this.UpdateCustomSelectionPathCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateCustomSelectionPathCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateCustomSelectionPathAsync(custom_selection_paths path) {
            this.UpdateCustomSelectionPathAsync(path, null);
        }

        /// <summary>
        /// Caches the adapters on first use and starts the path update with the caller's userState.
        /// </summary>
        public void UpdateCustomSelectionPathAsync(custom_selection_paths path, object userState) {
            if ((this.onBeginUpdateCustomSelectionPathDelegate == null)) {
                this.onBeginUpdateCustomSelectionPathDelegate = new BeginOperationDelegate(this.OnBeginUpdateCustomSelectionPath);
            }
            if ((this.onEndUpdateCustomSelectionPathDelegate == null)) {
                this.onEndUpdateCustomSelectionPathDelegate = new EndOperationDelegate(this.OnEndUpdateCustomSelectionPath);
            }
            if ((this.onUpdateCustomSelectionPathCompletedDelegate == null)) {
                this.onUpdateCustomSelectionPathCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateCustomSelectionPathCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateCustomSelectionPathDelegate, new object[] {
                        path}, this.onEndUpdateCustomSelectionPathDelegate, this.onUpdateCustomSelectionPathCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the group update; unlike the other update calls here it returns a value, the
        /// Group1 produced by the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateGroup(Group1 groupToUpdate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateGroup(groupToUpdate, callback, asyncState);
        }

        /// <summary>
        /// Returns the Group1 sent back by the service for the call identified by result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Group1 IManagementService.EndUpdateGroup(System.IAsyncResult result) {
            return base.Channel.EndUpdateGroup(result);
        }

        /// <summary>
        /// Unpacks the group to update from index 0 before starting the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            Group1 groupToUpdate = ((Group1)(inValues[0]));
            return ((IManagementService)(this)).BeginUpdateGroup(groupToUpdate, callback, asyncState);
        }

        /// <summary>
        /// Captures the returned Group1 so it can travel to the completed event.
        /// </summary>
        private object[] OnEndUpdateGroup(System.IAsyncResult result) {
            Group1 retVal = ((IManagementService)(this)).EndUpdateGroup(result);
            // The group sits at index 0 of Results, which UpdateGroupCompletedEventArgs receives
            // whole.
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Uses the typed UpdateGroupCompletedEventArgs rather than plain AsyncCompletedEventArgs
        /// because this operation has a result to deliver.
        /// </summary>
        private void OnUpdateGroupCompleted(object state) {
            if ((this.UpdateGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateGroupCompleted(this, new UpdateGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateGroupAsync(Group1 groupToUpdate) {
            this.UpdateGroupAsync(groupToUpdate, null);
        }

        /// <summary>
        /// Lazily creates the adapters, then starts the group update with a one-element argument
        /// array.
        /// </summary>
        public void UpdateGroupAsync(Group1 groupToUpdate, object userState) {
            if ((this.onBeginUpdateGroupDelegate == null)) {
                this.onBeginUpdateGroupDelegate = new BeginOperationDelegate(this.OnBeginUpdateGroup);
            }
            if ((this.onEndUpdateGroupDelegate == null)) {
                this.onEndUpdateGroupDelegate = new EndOperationDelegate(this.OnEndUpdateGroup);
            }
            if ((this.onUpdateGroupCompletedDelegate == null)) {
                this.onUpdateGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateGroupCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateGroupDelegate, new object[] {
                        groupToUpdate}, this.onEndUpdateGroupDelegate, this.onUpdateGroupCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the role update to the channel; the matching End returns nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateRole(Role1 roleToUpdate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateRole(roleToUpdate, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateRole(System.IAsyncResult result) {
            base.Channel.EndUpdateRole(result);
        }

        /// <summary>
        /// Reads the Role1 from index 0 as packed by UpdateRoleAsync.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            Role1 roleToUpdate = ((Role1)(inValues[0]));
            return ((IManagementService)(this)).BeginUpdateRole(roleToUpdate, callback, asyncState);
        }

        /// <summary>
        /// Completes the void call; null return gives handlers no Results.
        /// </summary>
        private object[] OnEndUpdateRole(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateRole(result);
            return null;
        }

        /// <summary>
        /// Notifies role-update subscribers on the captured context, skipping when none are
        /// attached.
        /// </summary>
        private void OnUpdateRoleCompleted(object state) {
            if ((this.UpdateRoleCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateRoleCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateRoleAsync(Role1 roleToUpdate) {
            this.UpdateRoleAsync(roleToUpdate, null);
        }

        /// <summary>
        /// Same cache-then-invoke pattern; the array holds only the role.
        /// </summary>
        public void UpdateRoleAsync(Role1 roleToUpdate, object userState) {
            if ((this.onBeginUpdateRoleDelegate == null)) {
                this.onBeginUpdateRoleDelegate = new BeginOperationDelegate(this.OnBeginUpdateRole);
            }
            if ((this.onEndUpdateRoleDelegate == null)) {
                this.onEndUpdateRoleDelegate = new EndOperationDelegate(this.OnEndUpdateRole);
            }
            if ((this.onUpdateRoleCompletedDelegate == null)) {
                this.onUpdateRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateRoleCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateRoleDelegate, new object[] {
                        roleToUpdate}, this.onEndUpdateRoleDelegate, this.onUpdateRoleCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the user update to the channel and returns the async handle for EndUpdateUser.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateUser(User1 userToUpdate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateUser(userToUpdate, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateUser(System.IAsyncResult result) {
            base.Channel.EndUpdateUser(result);
        }

        /// <summary>
        /// Reads the User1 from index 0 as packed by UpdateUserAsync.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            User1 userToUpdate = ((User1)(inValues[0]));
            return ((IManagementService)(this)).BeginUpdateUser(userToUpdate, callback, asyncState);
        }

        /// <summary>
        /// Ends the void call and returns null, so the completed event carries no result array.
        /// </summary>
        private object[] OnEndUpdateUser(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateUser(result);
            return null;
        }

        /// <summary>
        /// Notifies user-update subscribers; errors are only visible through e.Error in the
        /// handler.
        /// </summary>
        private void OnUpdateUserCompleted(object state) {
            if ((this.UpdateUserCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateUserAsync(User1 userToUpdate) {
            this.UpdateUserAsync(userToUpdate, null);
        }

        /// <summary>
        /// Builds the adapters once and starts the user update with the caller's userState.
        /// </summary>
        public void UpdateUserAsync(User1 userToUpdate, object userState) {
            if ((this.onBeginUpdateUserDelegate == null)) {
                this.onBeginUpdateUserDelegate = new BeginOperationDelegate(this.OnBeginUpdateUser);
            }
            if ((this.onEndUpdateUserDelegate == null)) {
                this.onEndUpdateUserDelegate = new EndOperationDelegate(this.OnEndUpdateUser);
            }
            if ((this.onUpdateUserCompletedDelegate == null)) {
                this.onUpdateUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateUserCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateUserDelegate, new object[] {
                        userToUpdate}, this.onEndUpdateUserDelegate, this.onUpdateUserCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the hypervisor update; agentId is a Guid here, matching the license-key call
        /// rather than the long used by the agent policy call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginUpdateHypervisor(System.Guid agentId, Hypervisor hypervisor, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateHypervisor(agentId, hypervisor, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndUpdateHypervisor(System.IAsyncResult result) {
            base.Channel.EndUpdateHypervisor(result);
        }

        /// <summary>
        /// Reads a Guid from index 0 and a Hypervisor from index 1, the order UpdateHypervisorAsync
        /// packs them in.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateHypervisor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            // The Guid must be unboxed exactly as Guid; a boxed long in this slot would throw.
            System.Guid agentId = ((System.Guid)(inValues[0]));
            Hypervisor hypervisor = ((Hypervisor)(inValues[1]));
            return ((IManagementService)(this)).BeginUpdateHypervisor(agentId, hypervisor, callback, asyncState);
        }

        /// <summary>
        /// Completes the void call; null return leaves e.Results null.
        /// </summary>
        private object[] OnEndUpdateHypervisor(System.IAsyncResult result) {
            ((IManagementService)(this)).EndUpdateHypervisor(result);
            return null;
        }

        /// <summary>
        /// Reports hypervisor-update completion to subscribers, if any.
        /// </summary>
        private void OnUpdateHypervisorCompleted(object state) {
            if ((this.UpdateHypervisorCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.UpdateHypervisorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateHypervisorAsync(System.Guid agentId, Hypervisor hypervisor) {
            this.UpdateHypervisorAsync(agentId, hypervisor, null);
        }

        /// <summary>
        /// Lazily creates the adapters, then starts the call with agentId at index 0 and the
        /// hypervisor at index 1.
        /// </summary>
        public void UpdateHypervisorAsync(System.Guid agentId, Hypervisor hypervisor, object userState) {
            if ((this.onBeginUpdateHypervisorDelegate == null)) {
                this.onBeginUpdateHypervisorDelegate = new BeginOperationDelegate(this.OnBeginUpdateHypervisor);
            }
            if ((this.onEndUpdateHypervisorDelegate == null)) {
                this.onEndUpdateHypervisorDelegate = new EndOperationDelegate(this.OnEndUpdateHypervisor);
            }
            if ((this.onUpdateHypervisorCompletedDelegate == null)) {
                this.onUpdateHypervisorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateHypervisorCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateHypervisorDelegate, new object[] {
                        agentId,
                        hypervisor}, this.onEndUpdateHypervisorDelegate, this.onUpdateHypervisorCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the backup-job query with its agent Guid and flag straight to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetBackupJobs2(System.Guid agentId, bool includeUnmanagedJobsIfOnline, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBackupJobs2(agentId, includeUnmanagedJobsIfOnline, callback, asyncState);
        }

        /// <summary>
        /// Returns the sequence of BackupJob objects produced by the service for the call
        /// identified by result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<BackupJob> IManagementService.EndGetBackupJobs2(System.IAsyncResult result) {
            return base.Channel.EndGetBackupJobs2(result);
        }

        /// <summary>
        /// Begin adapter for the job query; expects a Guid at index 0 and a bool at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetBackupJobs2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            VerifyCallbackEvents();
            System.Guid agentId = ((System.Guid)(inValues[0]));
            bool includeUnmanagedJobsIfOnline = ((bool)(inValues[1]));
            // Goes through the explicit interface method so the call reaches the channel exactly
            // as a direct BeginGetBackupJobs2 call would.
            return ((IManagementService)(this)).BeginGetBackupJobs2(agentId, includeUnmanagedJobsIfOnline, callback, asyncState);
        }
    }
}
#pragma warning restore 1591
