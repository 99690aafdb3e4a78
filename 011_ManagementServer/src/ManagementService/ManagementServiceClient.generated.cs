/*
 * Wraps the service contract's Begin/End channel calls into event-based asynchronous methods for a
 * duplex WCF client. Each operation follows the same chain: a public XxxAsync method caches three
 * delegates, packs its arguments into an object array and hands everything to
 * ClientBase.InvokeAsync. InvokeAsync calls OnBeginXxx, which unpacks the array by position and
 * starts the call through the explicit Begin method on the channel. When the reply arrives,
 * OnEndXxx turns it into an object array, and OnXxxCompleted raises the matching Completed event
 * with the results, error, cancellation flag and caller state. Operations with no return value
 * hand back null from OnEndXxx and raise plain AsyncCompletedEventArgs. The cached delegate fields
 * are per-instance state reused by every later call of the same operation.
 */
namespace ManagementServer.ManagementService {
    using System;

    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<IManagementService>, IManagementService, IManagementServiceClient, System.ServiceModel.ICommunicationObject {
        #region changePassword
        /// <summary>
        /// Completion callback handed to InvokeAsync as a SendOrPostCallback. Its state argument is
        /// the InvokeAsyncCompletedEventArgs that the base class builds when the operation ends, so
        /// the cast below is needed to reach Results, Error, Cancelled and UserState.
        /// </summary>
        private void OnChangeUserPasswordCompleted(object state) {
            // With no subscriber the outcome, including any error, is dropped here and not thrown,
            // because the caller of ChangeUserPasswordAsync has already returned and there is no
            // stack left to throw into.
            if ((this.ChangeUserPasswordCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is the object array produced by the end delegate for this operation.
                // It is passed unchanged to the operation-specific event args type, whose
                // constructor decides how to read it.
                this.ChangeUserPasswordCompleted(this, new ChangeUserPasswordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload with no caller state. Handlers then see UserState as null, so
        /// several password changes started this way can't be told apart by state alone.
        /// </summary>
        public void ChangeUserPasswordAsync(string userName, string oldPassword, string newPassword, string passwordHint) {
            this.ChangeUserPasswordAsync(userName, oldPassword, newPassword, passwordHint, ((object)(null)));
        }

        /// <summary>
        /// userState is never sent to the service. It travels through InvokeAsync and comes back as
        /// e.UserState in ChangeUserPasswordCompleted, which lets a caller match replies to
        /// requests when several calls run at once.
        /// </summary>
        public void ChangeUserPasswordAsync(string userName, string oldPassword, string newPassword, string passwordHint, object userState) {
            // The three delegates are built on the first call only and kept in fields, so later
            // calls reuse the same instances instead of allocating new ones each time.
            if ((this.onBeginChangeUserPasswordDelegate == null)) {
                this.onBeginChangeUserPasswordDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginChangeUserPassword);
            }
            if ((this.onEndChangeUserPasswordDelegate == null)) {
                this.onEndChangeUserPasswordDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndChangeUserPassword);
            }
            // The completion delegate is a SendOrPostCallback because InvokeAsync posts it back
            // through the synchronization context that was current when the call started, so UI
            // code can touch controls in the handler.
            if ((this.onChangeUserPasswordCompletedDelegate == null)) {
                this.onChangeUserPasswordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnChangeUserPasswordCompleted);
            }
            // The begin delegate receives this array as its inValues, so the order userName,
            // oldPassword, newPassword, passwordHint here is the order it gets. InvokeAsync
            // returns at once; the result arrives later only through the Completed event.
            base.InvokeAsync(this.onBeginChangeUserPasswordDelegate, new object[] {
                        userName,
                        oldPassword,
                        newPassword,
                        passwordHint}, this.onEndChangeUserPasswordDelegate, this.onChangeUserPasswordCompletedDelegate, userState);
        }
        #endregion
        #region checkDeviceCredential
        /// <summary>
        /// Explicit interface implementation, reachable only through an IManagementService
        /// reference, which is why the OnBegin methods cast this before calling it. The attribute
        /// keeps it out of ordinary IntelliSense listings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginCheckDeviceCredential(System.Guid agentGuid, AgentDevice device, System.AsyncCallback callback, object asyncState) {
            // Forwards straight to the channel proxy. callback and asyncState are the ones
            // InvokeAsync supplied, so the base class is told when the reply arrives and can then
            // run the end delegate.
            return base.Channel.BeginCheckDeviceCredential(agentGuid, device, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult from the matching Begin call. Under the Begin/End
        /// pattern, a fault or communication error from the call is thrown here when the reply is
        /// collected.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckCredentialResult IManagementService.EndCheckDeviceCredential(System.IAsyncResult result) {
            return base.Channel.EndCheckDeviceCredential(result);
        }
        
        /// <summary>
        /// Begin step for InvokeAsync. It receives the object array built in
        /// CheckDeviceCredentialAsync and must read it in the same order: index 0 the agent Guid,
        /// index 1 the device.
        /// </summary>
        private System.IAsyncResult OnBeginCheckDeviceCredential(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Runs before the arguments are unpacked and before the Begin call, so anything it
            // throws stops the operation before any request goes to the channel.
            this.VerifyCallbackEvents();
            // Unboxing to Guid needs the element to be exactly a boxed Guid; a null there would
            // throw NullReferenceException and another type InvalidCastException. The array built
            // from a Guid parameter always meets this.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            // Reference cast, so a null device passes through as null and is sent as such.
            AgentDevice device = ((AgentDevice)(inValues[1]));
            // Casting this to the interface is the only way to reach the explicit Begin method
            // above.
            return ((IManagementService)(this)).BeginCheckDeviceCredential(agentGuid, device, callback, asyncState);
        }
        
        /// <summary>
        /// End step for InvokeAsync. The base class exposes the returned array as e.Results, so the
        /// single CheckCredentialResult is placed in slot 0.
        /// </summary>
        private object[] OnEndCheckDeviceCredential(System.IAsyncResult result) {
            CheckCredentialResult retVal = ((IManagementService)(this)).EndCheckDeviceCredential(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckDeviceCredentialCompleted(object state) {
            if ((this.CheckDeviceCredentialCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // CheckDeviceCredentialCompletedEventArgs gets the whole results array, so its
                // handlers reach the CheckCredentialResult returned by the service through that
                // type.
                this.CheckDeviceCredentialCompleted(this, new CheckDeviceCredentialCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as caller state; handlers see e.UserState as null.
        /// </summary>
        public void CheckDeviceCredentialAsync(System.Guid agentGuid, AgentDevice device) {
            this.CheckDeviceCredentialAsync(agentGuid, device, null);
        }
        
        /// <summary>
        /// Example: CheckDeviceCredentialAsync(g, d, 7) builds {g, d}, OnBeginCheckDeviceCredential
        /// reads g from index 0 and d from index 1, and the Completed handler later sees
        /// e.UserState equal to 7.
        /// </summary>
        public void CheckDeviceCredentialAsync(System.Guid agentGuid, AgentDevice device, object userState) {
            if ((this.onBeginCheckDeviceCredentialDelegate == null)) {
                this.onBeginCheckDeviceCredentialDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginCheckDeviceCredential);
            }
            if ((this.onEndCheckDeviceCredentialDelegate == null)) {
                this.onEndCheckDeviceCredentialDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndCheckDeviceCredential);
            }
            if ((this.onCheckDeviceCredentialCompletedDelegate == null)) {
                this.onCheckDeviceCredentialCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckDeviceCredentialCompleted);
            }
            // Array order must match the indexes read in OnBeginCheckDeviceCredential; swapping
            // the two entries would make the Guid cast fail at run time.
            base.InvokeAsync(this.onBeginCheckDeviceCredentialDelegate, new object[] {
                        agentGuid,
                        device}, this.onEndCheckDeviceCredentialDelegate, this.onCheckDeviceCredentialCompletedDelegate, userState);
        }
        #endregion
        #region createAgentNote
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginCreateAgentNote(AgentNote noteToAdd, System.AsyncCallback callback, object asyncState) {
            // Forwards to the channel with the callback and state from InvokeAsync.
            return base.Channel.BeginCreateAgentNote(noteToAdd, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndCreateAgentNote(System.IAsyncResult result) {
            // Has no return value, but still has to be called so that the call is completed and
            // any fault is thrown.
            base.Channel.EndCreateAgentNote(result);
        }
        
        /// <summary>
        /// Single-argument operation: the note is the only array element, at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginCreateAgentNote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Runs before the note is unpacked and sent, as in every begin step here.
            this.VerifyCallbackEvents();
            AgentNote noteToAdd = ((AgentNote)(inValues[0]));
            return ((IManagementService)(this)).BeginCreateAgentNote(noteToAdd, callback, asyncState);
        }
        
        /// <summary>
        /// The operation returns nothing, so e.Results ends up null. That is why
        /// OnCreateAgentNoteCompleted builds plain AsyncCompletedEventArgs with no results
        /// argument.
        /// </summary>
        private object[] OnEndCreateAgentNote(System.IAsyncResult result) {
            ((IManagementService)(this)).EndCreateAgentNote(result);
            return null;
        }
        
        private void OnCreateAgentNoteCompleted(object state) {
            if ((this.CreateAgentNoteCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers learn of success only through e.Error being null and e.Cancelled false,
                // since there is no result to inspect.
                this.CreateAgentNoteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null caller state to the full overload.
        /// </summary>
        public void CreateAgentNoteAsync(AgentNote noteToAdd) {
            this.CreateAgentNoteAsync(noteToAdd, null);
        }
        
        /// <summary>
        /// Same lazy delegate caching as the other operations; the fields are kept per operation,
        /// so creating a note never reuses another operation's delegates.
        /// </summary>
        public void CreateAgentNoteAsync(AgentNote noteToAdd, object userState) {
            if ((this.onBeginCreateAgentNoteDelegate == null)) {
                this.onBeginCreateAgentNoteDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginCreateAgentNote);
            }
            if ((this.onEndCreateAgentNoteDelegate == null)) {
                this.onEndCreateAgentNoteDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndCreateAgentNote);
            }
            if ((this.onCreateAgentNoteCompletedDelegate == null)) {
                this.onCreateAgentNoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateAgentNoteCompleted);
            }
            // One-element array whose only slot is read back at index 0 by OnBeginCreateAgentNote.
            base.InvokeAsync(this.onBeginCreateAgentNoteDelegate, new object[] {
                        noteToAdd}, this.onEndCreateAgentNoteDelegate, this.onCreateAgentNoteCompletedDelegate, userState);
        }
        #endregion
        #region createBackupPolicy
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginCreateBackupPolicy(BackupPolicy newBackupPolicy, System.AsyncCallback callback, object asyncState) {
            // Forwards the new policy to the channel unchanged.
            return base.Channel.BeginCreateBackupPolicy(newBackupPolicy, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndCreateBackupPolicy(System.IAsyncResult result) {
            // Collects the reply; a service fault is thrown here and recorded by InvokeAsync as
            // e.Error.
            base.Channel.EndCreateBackupPolicy(result);
        }
        
        private System.IAsyncResult OnBeginCreateBackupPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Reference cast from slot 0; a null policy passes through as null.
            BackupPolicy newBackupPolicy = ((BackupPolicy)(inValues[0]));
            return ((IManagementService)(this)).BeginCreateBackupPolicy(newBackupPolicy, callback, asyncState);
        }
        
        /// <summary>
        /// No reply value, so null is returned and the completed event carries no Results.
        /// </summary>
        private object[] OnEndCreateBackupPolicy(System.IAsyncResult result) {
            ((IManagementService)(this)).EndCreateBackupPolicy(result);
            return null;
        }
        
        /// <summary>
        /// Raises CreateBackupPolicyCompleted only if a handler is attached; otherwise the outcome
        /// is dropped.
        /// </summary>
        private void OnCreateBackupPolicyCompleted(object state) {
            if ((this.CreateBackupPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateBackupPolicyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateBackupPolicyAsync(BackupPolicy newBackupPolicy) {
            this.CreateBackupPolicyAsync(newBackupPolicy, null);
        }
        
        /// <summary>
        /// Creates the policy without binding it to an agent or group; the ForAgent and ForGroup
        /// operations below add one long id to the same pattern.
        /// </summary>
        public void CreateBackupPolicyAsync(BackupPolicy newBackupPolicy, object userState) {
            if ((this.onBeginCreateBackupPolicyDelegate == null)) {
                this.onBeginCreateBackupPolicyDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginCreateBackupPolicy);
            }
            if ((this.onEndCreateBackupPolicyDelegate == null)) {
                this.onEndCreateBackupPolicyDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndCreateBackupPolicy);
            }
            if ((this.onCreateBackupPolicyCompletedDelegate == null)) {
                this.onCreateBackupPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateBackupPolicyCompleted);
            }
            // The policy is the single element, matching index 0 in OnBeginCreateBackupPolicy.
            base.InvokeAsync(this.onBeginCreateBackupPolicyDelegate, new object[] {
                        newBackupPolicy}, this.onEndCreateBackupPolicyDelegate, this.onCreateBackupPolicyCompletedDelegate, userState);
        }
        #endregion
        #region createBackupPolicyForAgent
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginCreateBackupPolicyForAgent(BackupPolicy newBackupPolicy, long agentId, System.AsyncCallback callback, object asyncState) {
            // Passes the policy and the agent id through to the channel in contract order.
            return base.Channel.BeginCreateBackupPolicyForAgent(newBackupPolicy, agentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndCreateBackupPolicyForAgent(System.IAsyncResult result) {
            base.Channel.EndCreateBackupPolicyForAgent(result);
        }
        
        /// <summary>
        /// Two-value layout: index 0 the policy, index 1 the agent id boxed as long, in the order
        /// set by the array in CreateBackupPolicyForAgentAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCreateBackupPolicyForAgent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            BackupPolicy newBackupPolicy = ((BackupPolicy)(inValues[0]));
            // Unboxing must target long exactly. The caller's array boxes a long parameter, so the
            // cast succeeds; a boxed int placed here would throw InvalidCastException even though
            // int converts to long.
            long agentId = ((long)(inValues[1]));
            return ((IManagementService)(this)).BeginCreateBackupPolicyForAgent(newBackupPolicy, agentId, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation: the reply is collected only for its completion and faults, and null is
        /// handed back as the results.
        /// </summary>
        private object[] OnEndCreateBackupPolicyForAgent(System.IAsyncResult result) {
            ((IManagementService)(this)).EndCreateBackupPolicyForAgent(result);
            return null;
        }
        
        private void OnCreateBackupPolicyForAgentCompleted(object state) {
            if ((this.CreateBackupPolicyForAgentCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Uses plain AsyncCompletedEventArgs because there is no result to pass on.
                this.CreateBackupPolicyForAgentCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null caller state.
        /// </summary>
        public void CreateBackupPolicyForAgentAsync(BackupPolicy newBackupPolicy, long agentId) {
            this.CreateBackupPolicyForAgentAsync(newBackupPolicy, agentId, null);
        }
        
        public void CreateBackupPolicyForAgentAsync(BackupPolicy newBackupPolicy, long agentId, object userState) {
            if ((this.onBeginCreateBackupPolicyForAgentDelegate == null)) {
                this.onBeginCreateBackupPolicyForAgentDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginCreateBackupPolicyForAgent);
            }
            if ((this.onEndCreateBackupPolicyForAgentDelegate == null)) {
                this.onEndCreateBackupPolicyForAgentDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndCreateBackupPolicyForAgent);
            }
            if ((this.onCreateBackupPolicyForAgentCompletedDelegate == null)) {
                this.onCreateBackupPolicyForAgentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateBackupPolicyForAgentCompleted);
            }
            // Order policy then agentId must match the indexes 0 and 1 read in
            // OnBeginCreateBackupPolicyForAgent.
            base.InvokeAsync(this.onBeginCreateBackupPolicyForAgentDelegate, new object[] {
                        newBackupPolicy,
                        agentId}, this.onEndCreateBackupPolicyForAgentDelegate, this.onCreateBackupPolicyForAgentCompletedDelegate, userState);
        }
        #endregion
        #region createBackupPolicyForGroup
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginCreateBackupPolicyForGroup(BackupPolicy newBackupPolicy, long groupId, System.AsyncCallback callback, object asyncState) {
            // Same shape as the agent variant, with a group id in the second position.
            return base.Channel.BeginCreateBackupPolicyForGroup(newBackupPolicy, groupId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndCreateBackupPolicyForGroup(System.IAsyncResult result) {
            base.Channel.EndCreateBackupPolicyForGroup(result);
        }
        
        private System.IAsyncResult OnBeginCreateBackupPolicyForGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            BackupPolicy newBackupPolicy = ((BackupPolicy)(inValues[0]));
            // Unboxes the group id from index 1; like the agent variant this needs a boxed long,
            // not an int.
            long groupId = ((long)(inValues[1]));
            return ((IManagementService)(this)).BeginCreateBackupPolicyForGroup(newBackupPolicy, groupId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because the operation has no return value.
        /// </summary>
        private object[] OnEndCreateBackupPolicyForGroup(System.IAsyncResult result) {
            ((IManagementService)(this)).EndCreateBackupPolicyForGroup(result);
            return null;
        }
        
        private void OnCreateBackupPolicyForGroupCompleted(object state) {
            if ((this.CreateBackupPolicyForGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers check e.Error and e.Cancelled to tell whether the policy was created
                // for the group.
                this.CreateBackupPolicyForGroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateBackupPolicyForGroupAsync(BackupPolicy newBackupPolicy, long groupId) {
            this.CreateBackupPolicyForGroupAsync(newBackupPolicy, groupId, null);
        }
        
        /// <summary>
        /// Example: CreateBackupPolicyForGroupAsync(p, 42, null) builds {p, 42L},
        /// OnBeginCreateBackupPolicyForGroup casts index 0 to BackupPolicy and index 1 to long 42.
        /// </summary>
        public void CreateBackupPolicyForGroupAsync(BackupPolicy newBackupPolicy, long groupId, object userState) {
            if ((this.onBeginCreateBackupPolicyForGroupDelegate == null)) {
                this.onBeginCreateBackupPolicyForGroupDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginCreateBackupPolicyForGroup);
            }
            if ((this.onEndCreateBackupPolicyForGroupDelegate == null)) {
                this.onEndCreateBackupPolicyForGroupDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndCreateBackupPolicyForGroup);
            }
            if ((this.onCreateBackupPolicyForGroupCompletedDelegate == null)) {
                this.onCreateBackupPolicyForGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateBackupPolicyForGroupCompleted);
            }
            // The group id is boxed as long here, which is what the unboxing cast in the begin
            // step needs.
            base.InvokeAsync(this.onBeginCreateBackupPolicyForGroupDelegate, new object[] {
                        newBackupPolicy,
                        groupId}, this.onEndCreateBackupPolicyForGroupDelegate, this.onCreateBackupPolicyForGroupCompletedDelegate, userState);
        }
        #endregion
        #region createGroupNote
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginCreateGroupNote(GroupNote noteToAdd, System.AsyncCallback callback, object asyncState) {
            // Forwards the group note to the channel unchanged.
            return base.Channel.BeginCreateGroupNote(noteToAdd, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndCreateGroupNote(System.IAsyncResult result) {
            base.Channel.EndCreateGroupNote(result);
        }
        
        private System.IAsyncResult OnBeginCreateGroupNote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Only element, at index 0, cast back to GroupNote.
            GroupNote noteToAdd = ((GroupNote)(inValues[0]));
            return ((IManagementService)(this)).BeginCreateGroupNote(noteToAdd, callback, asyncState);
        }
        
        /// <summary>
        /// Void reply, so null results.
        /// </summary>
        private object[] OnEndCreateGroupNote(System.IAsyncResult result) {
            ((IManagementService)(this)).EndCreateGroupNote(result);
            return null;
        }
        
        private void OnCreateGroupNoteCompleted(object state) {
            if ((this.CreateGroupNoteCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // No result value; success means e.Error is null and e.Cancelled is false.
                this.CreateGroupNoteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateGroupNoteAsync(GroupNote noteToAdd) {
            this.CreateGroupNoteAsync(noteToAdd, null);
        }
        
        /// <summary>
        /// Same three-delegate setup, cached in this operation's own fields.
        /// </summary>
        public void CreateGroupNoteAsync(GroupNote noteToAdd, object userState) {
            if ((this.onBeginCreateGroupNoteDelegate == null)) {
                this.onBeginCreateGroupNoteDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginCreateGroupNote);
            }
            if ((this.onEndCreateGroupNoteDelegate == null)) {
                this.onEndCreateGroupNoteDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndCreateGroupNote);
            }
            if ((this.onCreateGroupNoteCompletedDelegate == null)) {
                this.onCreateGroupNoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateGroupNoteCompleted);
            }
            // The note is the sole array element, matching index 0 in OnBeginCreateGroupNote.
            base.InvokeAsync(this.onBeginCreateGroupNoteDelegate, new object[] {
                        noteToAdd}, this.onEndCreateGroupNoteDelegate, this.onCreateGroupNoteCompletedDelegate, userState);
        }
        #endregion
        #region deleteAgentById
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginDeleteAgentById(long agentId, System.AsyncCallback callback, object asyncState) {
            // Sends only the numeric id; the agent itself is not passed.
            return base.Channel.BeginDeleteAgentById(agentId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndDeleteAgentById(System.IAsyncResult result) {
            base.Channel.EndDeleteAgentById(result);
        }
        
        private System.IAsyncResult OnBeginDeleteAgentById(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxes the id from index 0; the array built in DeleteAgentByIdAsync always holds a
            // boxed long there.
            long agentId = ((long)(inValues[0]));
            return ((IManagementService)(this)).BeginDeleteAgentById(agentId, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation, so the completion event carries no Results.
        /// </summary>
        private object[] OnEndDeleteAgentById(System.IAsyncResult result) {
            ((IManagementService)(this)).EndDeleteAgentById(result);
            return null;
        }
        
        private void OnDeleteAgentByIdCompleted(object state) {
            if ((this.DeleteAgentByIdCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers see only error, cancellation and caller state.
                this.DeleteAgentByIdCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null caller state.
        /// </summary>
        public void DeleteAgentByIdAsync(long agentId) {
            this.DeleteAgentByIdAsync(agentId, null);
        }
        
        public void DeleteAgentByIdAsync(long agentId, object userState) {
            if ((this.onBeginDeleteAgentByIdDelegate == null)) {
                this.onBeginDeleteAgentByIdDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginDeleteAgentById);
            }
            if ((this.onEndDeleteAgentByIdDelegate == null)) {
                this.onEndDeleteAgentByIdDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndDeleteAgentById);
            }
            if ((this.onDeleteAgentByIdCompletedDelegate == null)) {
                this.onDeleteAgentByIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteAgentByIdCompleted);
            }
            // One-element array read back at index 0 by OnBeginDeleteAgentById.
            base.InvokeAsync(this.onBeginDeleteAgentByIdDelegate, new object[] {
                        agentId}, this.onEndDeleteAgentByIdDelegate, this.onDeleteAgentByIdCompletedDelegate, userState);
        }
        #endregion
        #region deleteAgentDevice
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginDeleteAgentDevice(System.Guid agentGuid, AgentDevice deviceToDelete, System.AsyncCallback callback, object asyncState) {
            // Sends the agent Guid together with the device to remove.
            return base.Channel.BeginDeleteAgentDevice(agentGuid, deviceToDelete, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        AgentDevice IManagementService.EndDeleteAgentDevice(System.IAsyncResult result) {
            // Unlike most delete operations here, this one returns an AgentDevice taken from the
            // reply.
            return base.Channel.EndDeleteAgentDevice(result);
        }
        
        private System.IAsyncResult OnBeginDeleteAgentDevice(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Index 0 must hold a boxed Guid, so the order in DeleteAgentDeviceAsync matters.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            AgentDevice deviceToDelete = ((AgentDevice)(inValues[1]));
            return ((IManagementService)(this)).BeginDeleteAgentDevice(agentGuid, deviceToDelete, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned AgentDevice as the single element of the results array, read later by
        /// DeleteAgentDeviceCompletedEventArgs.
        /// </summary>
        private object[] OnEndDeleteAgentDevice(System.IAsyncResult result) {
            AgentDevice retVal = ((IManagementService)(this)).EndDeleteAgentDevice(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeleteAgentDeviceCompleted(object state) {
            if ((this.DeleteAgentDeviceCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Passes e.Results so that handlers can reach the device returned by the service.
                this.DeleteAgentDeviceCompleted(this, new DeleteAgentDeviceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteAgentDeviceAsync(System.Guid agentGuid, AgentDevice deviceToDelete) {
            this.DeleteAgentDeviceAsync(agentGuid, deviceToDelete, null);
        }
        
        /// <summary>
        /// Example: DeleteAgentDeviceAsync(g, d, s) builds {g, d}; the reply device ends up in
        /// e.Results[0] and s comes back as e.UserState.
        /// </summary>
        public void DeleteAgentDeviceAsync(System.Guid agentGuid, AgentDevice deviceToDelete, object userState) {
            if ((this.onBeginDeleteAgentDeviceDelegate == null)) {
                this.onBeginDeleteAgentDeviceDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginDeleteAgentDevice);
            }
            if ((this.onEndDeleteAgentDeviceDelegate == null)) {
                this.onEndDeleteAgentDeviceDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndDeleteAgentDevice);
            }
            if ((this.onDeleteAgentDeviceCompletedDelegate == null)) {
                this.onDeleteAgentDeviceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteAgentDeviceCompleted);
            }
            // Order agentGuid then deviceToDelete matches indexes 0 and 1 in the begin step.
            base.InvokeAsync(this.onBeginDeleteAgentDeviceDelegate, new object[] {
                        agentGuid,
                        deviceToDelete}, this.onEndDeleteAgentDeviceDelegate, this.onDeleteAgentDeviceCompletedDelegate, userState);
        }
        #endregion
        #region deleteAgentJobHistory
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginDeleteAgentJobHistory(long agentId, long jobId, System.AsyncCallback callback, object asyncState) {
            // Both ids are forwarded in contract order: agent first, job second.
            return base.Channel.BeginDeleteAgentJobHistory(agentId, jobId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndDeleteAgentJobHistory(System.IAsyncResult result) {
            base.Channel.EndDeleteAgentJobHistory(result);
        }
        
        private System.IAsyncResult OnBeginDeleteAgentJobHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // agentId is read from index 0 and jobId from index 1. Both are long, so swapping them
            // in the array would not break the casts and would send each value in the other's
            // role.
            long agentId = ((long)(inValues[0]));
            long jobId = ((long)(inValues[1]));
            return ((IManagementService)(this)).BeginDeleteAgentJobHistory(agentId, jobId, callback, asyncState);
        }
        
        /// <summary>
        /// Void reply, null results.
        /// </summary>
        private object[] OnEndDeleteAgentJobHistory(System.IAsyncResult result) {
            ((IManagementService)(this)).EndDeleteAgentJobHistory(result);
            return null;
        }
        
        private void OnDeleteAgentJobHistoryCompleted(object state) {
            if ((this.DeleteAgentJobHistoryCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // No result value is passed on; only error, cancellation and state.
                this.DeleteAgentJobHistoryCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteAgentJobHistoryAsync(long agentId, long jobId) {
            this.DeleteAgentJobHistoryAsync(agentId, jobId, null);
        }
        
        /// <summary>
        /// Both ids are boxed as long in the array below, which the unboxing casts in
        /// OnBeginDeleteAgentJobHistory need.
        /// </summary>
        public void DeleteAgentJobHistoryAsync(long agentId, long jobId, object userState) {
            if ((this.onBeginDeleteAgentJobHistoryDelegate == null)) {
                this.onBeginDeleteAgentJobHistoryDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginDeleteAgentJobHistory);
            }
            if ((this.onEndDeleteAgentJobHistoryDelegate == null)) {
                this.onEndDeleteAgentJobHistoryDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndDeleteAgentJobHistory);
            }
            if ((this.onDeleteAgentJobHistoryCompletedDelegate == null)) {
                this.onDeleteAgentJobHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteAgentJobHistoryCompleted);
            }
            // Order agentId then jobId must stay in step with the indexes read back in the begin
            // step.
            base.InvokeAsync(this.onBeginDeleteAgentJobHistoryDelegate, new object[] {
                        agentId,
                        jobId}, this.onEndDeleteAgentJobHistoryDelegate, this.onDeleteAgentJobHistoryCompletedDelegate, userState);
        }
        #endregion
        #region deleteAgentNote
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginDeleteAgentNote(long agentNoteId, System.AsyncCallback callback, object asyncState) {
            // Sends only the note's numeric id.
            return base.Channel.BeginDeleteAgentNote(agentNoteId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IManagementService.EndDeleteAgentNote(System.IAsyncResult result) {
            base.Channel.EndDeleteAgentNote(result);
        }
        
        private System.IAsyncResult OnBeginDeleteAgentNote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxes the note id from index 0; it must be a boxed long.
            long agentNoteId = ((long)(inValues[0]));
            return ((IManagementService)(this)).BeginDeleteAgentNote(agentNoteId, callback, asyncState);
        }
        
        /// <summary>
        /// The operation returns nothing, so null results.
        /// </summary>
        private object[] OnEndDeleteAgentNote(System.IAsyncResult result) {
            ((IManagementService)(this)).EndDeleteAgentNote(result);
            return null;
        }
        
        private void OnDeleteAgentNoteCompleted(object state) {
            if ((this.DeleteAgentNoteCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers receive plain AsyncCompletedEventArgs with error, cancellation and
                // caller state.
                this.DeleteAgentNoteCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that starts the delete with no caller state.
        /// </summary>
        public void DeleteAgentNoteAsync(long agentNoteId) {
            // Passes null as the caller state argument.
            this.DeleteAgentNoteAsync(agentNoteId, null);
        }
        #endregion
    }
}
