/*
 * Exposes service operations of a duplex WCF client in two styles: explicit Begin/End interface
 * members that forward straight to the channel, and event-based XxxAsync methods that return at
 * once and later raise an XxxCompleted event. Each XxxAsync call lazily builds three delegates,
 * then hands them, with a boxed argument array, to ClientBase.InvokeAsync. InvokeAsync calls the
 * OnBegin delegate, which unboxes the arguments by position and calls the explicit Begin member
 * through an interface cast. When the channel finishes, the OnEnd delegate runs the matching End
 * member and wraps its value in an array. The OnXxxCompleted callback is then posted through the
 * AsyncOperation that InvokeAsync creates, and it builds typed event args from the results, error,
 * cancel flag and user state.
 */
namespace ManagementServer.ManagementService {
    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<ManagementServer.ManagementService.IManagementService>, ManagementServer.ManagementService.IManagementService, ManagementServer.ManagementService.IManagementServiceClient {
        /// <remarks/>
        public void GetBackupPoliciesForGroupAsync(long groupId, object userState) {
            // Each of the three delegates is created only on the first call and kept in a field,
            // so later calls reuse the same instances instead of allocating new ones.
            if ((this.onBeginGetBackupPoliciesForGroupDelegate == null)) {
                this.onBeginGetBackupPoliciesForGroupDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetBackupPoliciesForGroup);
            }
            // The end delegate is what pulls the operation's result out of the channel once the
            // begin half has signalled completion.
            if ((this.onEndGetBackupPoliciesForGroupDelegate == null)) {
                this.onEndGetBackupPoliciesForGroupDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetBackupPoliciesForGroup);
            }
            // SendOrPostCallback is the shape InvokeAsync needs for the completion step. It posts
            // that step through an AsyncOperation, so the Completed event runs on the
            // synchronization context that was current when this method was called, such as a UI
            // thread.
            if ((this.onGetBackupPoliciesForGroupCompletedDelegate == null)) {
                this.onGetBackupPoliciesForGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupPoliciesForGroupCompleted);
            }
            // The argument array order is the contract with the OnBegin method: groupId placed at
            // index 0 here is read back and unboxed from inValues[0] there. userState travels
            // unchanged to the completed event args, which lets a caller tell overlapping calls
            // apart.
            base.InvokeAsync(this.onBeginGetBackupPoliciesForGroupDelegate, new object[] {
                        groupId}, this.onEndGetBackupPoliciesForGroupDelegate, this.onGetBackupPoliciesForGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface implementation that only forwards to the channel proxy. Because it is
        /// explicit, it is reachable only through an IManagementService reference, and the Advanced
        /// browsable state keeps it out of the default IntelliSense list. The IAsyncResult it
        /// returns must later be passed to EndGetBackupPolicy.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetBackupPolicy(long policyId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBackupPolicy(policyId, categoriesToInclude, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for the operation tied to result if needed, then returns the BackupPolicy, or
        /// rethrows the fault or communication error that the channel raised for that call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.BackupPolicy ManagementServer.ManagementService.IManagementService.EndGetBackupPolicy(System.IAsyncResult result) {
            return base.Channel.EndGetBackupPolicy(result);
        }
        
        /// <summary>
        /// Runs as the begin step inside InvokeAsync. inValues is the array built by
        /// GetBackupPolicyAsync, and callback is supplied by InvokeAsync so that it learns when to
        /// run the end step.
        /// </summary>
        private System.IAsyncResult OnBeginGetBackupPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Called before any argument is read, so whatever it raises stops the operation before
            // the channel is reached.
            this.VerifyCallbackEvents();
            // Unboxing must match the boxed type exactly. A boxed long unboxes to long, but a
            // boxed int at this index would throw InvalidCastException, even though int widens to
            // long in ordinary code.
            long policyId = ((long)(inValues[0]));
            // An enum can be unboxed only from a boxed value of that enum or of its underlying
            // type, so index 1 must hold the BackupPolicyCategory passed to the Async method.
            ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude = ((ManagementServer.ManagementService.BackupPolicyCategory)(inValues[1]));
            // The cast to the interface is needed because BeginGetBackupPolicy is implemented
            // explicitly and is not visible on this through the class type.
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetBackupPolicy(policyId, categoriesToInclude, callback, asyncState);
        }
        
        /// <summary>
        /// Runs once the channel signals completion. Calling the End member here is what surfaces
        /// any server fault, and InvokeAsync records such an exception as the Error of the
        /// completed event instead of letting it escape to the caller.
        /// </summary>
        private object[] OnEndGetBackupPolicy(System.IAsyncResult result) {
            ManagementServer.ManagementService.BackupPolicy retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetBackupPolicy(result);
            // The single return value is wrapped in a one-element array because the end-delegate
            // signature returns object[]; this array becomes e.Results in the completed callback.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted by InvokeAsync through its AsyncOperation, so it runs on the context captured
        /// when GetBackupPolicyAsync was called; state carries the InvokeAsyncCompletedEventArgs
        /// that InvokeAsync built.
        /// </summary>
        private void OnGetBackupPolicyCompleted(object state) {
            // With no subscriber the result is dropped, and an error or cancellation from the call
            // goes unreported.
            if ((this.GetBackupPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // The generic args are repackaged into the operation-specific type, with Results,
                // Error, Cancelled and UserState passed through unchanged.
                this.GetBackupPolicyCompleted(this, new GetBackupPolicyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetBackupPolicyAsync(long policyId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude) {
            // Overload that passes a null userState, so callers using it cannot tell several
            // in-flight GetBackupPolicy calls apart by state.
            this.GetBackupPolicyAsync(policyId, categoriesToInclude, null);
        }
        
        /// <remarks/>
        public void GetBackupPolicyAsync(long policyId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude, object userState) {
            // The delegate fields are filled on first use only; after that, each
            // GetBackupPolicyAsync call reuses the same begin, end and completed delegates.
            if ((this.onBeginGetBackupPolicyDelegate == null)) {
                this.onBeginGetBackupPolicyDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetBackupPolicy);
            }
            if ((this.onEndGetBackupPolicyDelegate == null)) {
                this.onEndGetBackupPolicyDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetBackupPolicy);
            }
            if ((this.onGetBackupPolicyCompletedDelegate == null)) {
                this.onGetBackupPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupPolicyCompleted);
            }
            // policyId goes to index 0 and categoriesToInclude to index 1, the positions
            // OnBeginGetBackupPolicy unboxes. Reordering one side without the other breaks the
            // casts at run time.
            base.InvokeAsync(this.onBeginGetBackupPolicyDelegate, new object[] {
                        policyId,
                        categoriesToInclude}, this.onEndGetBackupPolicyDelegate, this.onGetBackupPolicyCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the policy id, agent id and categories unchanged, in the order the interface
        /// declares them.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetBackupPolicyForAgent(long policyId, long agentId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBackupPolicyForAgent(policyId, agentId, categoriesToInclude, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the BackupPolicy produced for the policy and agent pair that was passed to
        /// BeginGetBackupPolicyForAgent with the same result object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.BackupPolicy ManagementServer.ManagementService.IManagementService.EndGetBackupPolicyForAgent(System.IAsyncResult result) {
            return base.Channel.EndGetBackupPolicyForAgent(result);
        }
        
        /// <summary>
        /// Reads three inputs, so the array built by GetBackupPolicyForAgentAsync must have three
        /// entries, in the order policyId, agentId, categoriesToInclude.
        /// </summary>
        private System.IAsyncResult OnBeginGetBackupPolicyForAgent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // policyId and agentId are both long, so swapping them in the argument array would not
            // fail a cast. For example, an array of {5L, 9L, category} yields policyId 5 and
            // agentId 9, while {9L, 5L, category} would quietly send the values in the other
            // roles.
            long policyId = ((long)(inValues[0]));
            long agentId = ((long)(inValues[1]));
            // Index 2 is the last entry; a two-element array would throw IndexOutOfRangeException
            // here before the channel is called.
            ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude = ((ManagementServer.ManagementService.BackupPolicyCategory)(inValues[2]));
            // Goes through the interface so this path and a direct Begin/End caller share the same
            // forwarding member.
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetBackupPolicyForAgent(policyId, agentId, categoriesToInclude, callback, asyncState);
        }
        
        /// <summary>
        /// Any fault from the service is raised by this End call and captured by InvokeAsync as the
        /// completed event's Error.
        /// </summary>
        private object[] OnEndGetBackupPolicyForAgent(System.IAsyncResult result) {
            ManagementServer.ManagementService.BackupPolicy retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetBackupPolicyForAgent(result);
            // One-element array, so the BackupPolicy is found at index 0 of e.Results.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Checks the event for null before building args, so the completion is silently dropped
        /// when nothing is subscribed.
        /// </summary>
        private void OnGetBackupPolicyForAgentCompleted(object state) {
            if ((this.GetBackupPolicyForAgentCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // The sender passed to handlers is this client instance.
                this.GetBackupPolicyForAgentCompleted(this, new GetBackupPolicyForAgentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetBackupPolicyForAgentAsync(long policyId, long agentId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude) {
            // Overload with a null userState.
            this.GetBackupPolicyForAgentAsync(policyId, agentId, categoriesToInclude, null);
        }
        
        /// <remarks/>
        public void GetBackupPolicyForAgentAsync(long policyId, long agentId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude, object userState) {
            // Lazily caches delegates bound to the ForAgent begin, end and completed methods;
            // binding one to another operation's method would route the result to the wrong event.
            if ((this.onBeginGetBackupPolicyForAgentDelegate == null)) {
                this.onBeginGetBackupPolicyForAgentDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetBackupPolicyForAgent);
            }
            if ((this.onEndGetBackupPolicyForAgentDelegate == null)) {
                this.onEndGetBackupPolicyForAgentDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetBackupPolicyForAgent);
            }
            if ((this.onGetBackupPolicyForAgentCompletedDelegate == null)) {
                this.onGetBackupPolicyForAgentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupPolicyForAgentCompleted);
            }
            // Array order policyId, agentId, categoriesToInclude must match the indices read in
            // OnBeginGetBackupPolicyForAgent.
            base.InvokeAsync(this.onBeginGetBackupPolicyForAgentDelegate, new object[] {
                        policyId,
                        agentId,
                        categoriesToInclude}, this.onEndGetBackupPolicyForAgentDelegate, this.onGetBackupPolicyForAgentCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Same shape as the ForAgent variant, with a group identifier in the second position
        /// instead of an agent identifier.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetBackupPolicyForGroup(long policyId, long groupId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBackupPolicyForGroup(policyId, groupId, categoriesToInclude, callback, asyncState);
        }
        
        /// <summary>
        /// Yields the BackupPolicy for the policy and group pair started with the matching Begin
        /// call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.BackupPolicy ManagementServer.ManagementService.IManagementService.EndGetBackupPolicyForGroup(System.IAsyncResult result) {
            return base.Channel.EndGetBackupPolicyForGroup(result);
        }
        
        /// <summary>
        /// Expects a three-entry array; a shorter one would throw IndexOutOfRangeException when
        /// inValues[2] is read.
        /// </summary>
        private System.IAsyncResult OnBeginGetBackupPolicyForGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Worked example: GetBackupPolicyForGroupAsync(7, 3, category) boxes {7L, 3L,
            // category}, so here policyId is 7 and groupId is 3.
            long policyId = ((long)(inValues[0]));
            long groupId = ((long)(inValues[1]));
            // Must be a boxed BackupPolicyCategory or a boxed value of its underlying type, or the
            // unbox throws InvalidCastException.
            ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude = ((ManagementServer.ManagementService.BackupPolicyCategory)(inValues[2]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetBackupPolicyForGroup(policyId, groupId, categoriesToInclude, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned BackupPolicy so it lands in e.Results at index 0.
        /// </summary>
        private object[] OnEndGetBackupPolicyForGroup(System.IAsyncResult result) {
            ManagementServer.ManagementService.BackupPolicy retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetBackupPolicyForGroup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetBackupPolicyForGroupCompleted only when a handler is attached.
        /// </summary>
        private void OnGetBackupPolicyForGroupCompleted(object state) {
            if ((this.GetBackupPolicyForGroupCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetBackupPolicyForGroupCompleted(this, new GetBackupPolicyForGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetBackupPolicyForGroupAsync(long policyId, long groupId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude) {
            // Forwards with a null userState.
            this.GetBackupPolicyForGroupAsync(policyId, groupId, categoriesToInclude, null);
        }
        
        /// <remarks/>
        public void GetBackupPolicyForGroupAsync(long policyId, long groupId, ManagementServer.ManagementService.BackupPolicyCategory categoriesToInclude, object userState) {
            // Caches the ForGroup delegates on first call, the same lazy pattern as the other
            // operations.
            if ((this.onBeginGetBackupPolicyForGroupDelegate == null)) {
                this.onBeginGetBackupPolicyForGroupDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetBackupPolicyForGroup);
            }
            if ((this.onEndGetBackupPolicyForGroupDelegate == null)) {
                this.onEndGetBackupPolicyForGroupDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetBackupPolicyForGroup);
            }
            if ((this.onGetBackupPolicyForGroupCompletedDelegate == null)) {
                this.onGetBackupPolicyForGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupPolicyForGroupCompleted);
            }
            // policyId, groupId and categoriesToInclude are boxed in the order
            // OnBeginGetBackupPolicyForGroup reads them.
            base.InvokeAsync(this.onBeginGetBackupPolicyForGroupDelegate, new object[] {
                        policyId,
                        groupId,
                        categoriesToInclude}, this.onEndGetBackupPolicyForGroupDelegate, this.onGetBackupPolicyForGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes the agent Guid, path string and integer flags straight to the channel; the flags
        /// arrive as a plain int, not an enum.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetBackupSourceObjects(System.Guid agentGuid, string path, int backupSourceObjectFlags, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBackupSourceObjects(agentGuid, path, backupSourceObjectFlags, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the collection the channel deserialized, typed only as IEnumerable of
        /// BackupSourceObject.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.BackupSourceObject> ManagementServer.ManagementService.IManagementService.EndGetBackupSourceObjects(System.IAsyncResult result) {
            return base.Channel.EndGetBackupSourceObjects(result);
        }
        
        /// <summary>
        /// Unpacks a Guid, a string and an int from the array built by GetBackupSourceObjectsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetBackupSourceObjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Guid is a value type, so a null at index 0 would throw NullReferenceException on
            // unboxing, and any other boxed type would throw InvalidCastException.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            // A reference-type cast: a null path stays null here instead of failing, while a value
            // of another type would throw InvalidCastException.
            string path = ((string)(inValues[1]));
            // The Async overload takes an int parameter, so the value is boxed as int and this
            // unbox succeeds.
            int backupSourceObjectFlags = ((int)(inValues[2]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetBackupSourceObjects(agentGuid, path, backupSourceObjectFlags, callback, asyncState);
        }
        
        /// <summary>
        /// The enumerable is returned as is inside the one-element result array.
        /// </summary>
        private object[] OnEndGetBackupSourceObjects(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.BackupSourceObject> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetBackupSourceObjects(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Publishes the source objects, or the error, through GetBackupSourceObjectsCompleted when
        /// a handler exists.
        /// </summary>
        private void OnGetBackupSourceObjectsCompleted(object state) {
            if ((this.GetBackupSourceObjectsCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetBackupSourceObjectsCompleted(this, new GetBackupSourceObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetBackupSourceObjectsAsync(System.Guid agentGuid, string path, int backupSourceObjectFlags) {
            // Null userState overload.
            this.GetBackupSourceObjectsAsync(agentGuid, path, backupSourceObjectFlags, null);
        }
        
        /// <remarks/>
        public void GetBackupSourceObjectsAsync(System.Guid agentGuid, string path, int backupSourceObjectFlags, object userState) {
            // Lazily binds the three delegates for this operation.
            if ((this.onBeginGetBackupSourceObjectsDelegate == null)) {
                this.onBeginGetBackupSourceObjectsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetBackupSourceObjects);
            }
            if ((this.onEndGetBackupSourceObjectsDelegate == null)) {
                this.onEndGetBackupSourceObjectsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetBackupSourceObjects);
            }
            if ((this.onGetBackupSourceObjectsCompletedDelegate == null)) {
                this.onGetBackupSourceObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupSourceObjectsCompleted);
            }
            // agentGuid, path and backupSourceObjectFlags are boxed at indices 0, 1 and 2 to match
            // OnBeginGetBackupSourceObjects.
            base.InvokeAsync(this.onBeginGetBackupSourceObjectsDelegate, new object[] {
                        agentGuid,
                        path,
                        backupSourceObjectFlags}, this.onEndGetBackupSourceObjectsDelegate, this.onGetBackupSourceObjectsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the agent Guid to the channel with the async callback and state.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetClientBackupPolicies(System.Guid agentGuid, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetClientBackupPolicies(agentGuid, callback, asyncState);
        }
        
        /// <summary>
        /// The result is a sequence of strings, not BackupPolicy objects as in the other policy
        /// calls.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<string> ManagementServer.ManagementService.IManagementService.EndGetClientBackupPolicies(System.IAsyncResult result) {
            return base.Channel.EndGetClientBackupPolicies(result);
        }
        
        /// <summary>
        /// Reads a single Guid from inValues[0].
        /// </summary>
        private System.IAsyncResult OnBeginGetClientBackupPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxing a null entry here would throw NullReferenceException, since Guid cannot
            // hold null.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetClientBackupPolicies(agentGuid, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the string sequence in a one-element array.
        /// </summary>
        private object[] OnEndGetClientBackupPolicies(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<string> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetClientBackupPolicies(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetClientBackupPoliciesCompleted with the wrapped result when a handler is
        /// attached.
        /// </summary>
        private void OnGetClientBackupPoliciesCompleted(object state) {
            if ((this.GetClientBackupPoliciesCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetClientBackupPoliciesCompleted(this, new GetClientBackupPoliciesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetClientBackupPoliciesAsync(System.Guid agentGuid) {
            // Null userState overload.
            this.GetClientBackupPoliciesAsync(agentGuid, null);
        }
        
        /// <remarks/>
        public void GetClientBackupPoliciesAsync(System.Guid agentGuid, object userState) {
            // Caches the delegates for GetClientBackupPolicies on first use.
            if ((this.onBeginGetClientBackupPoliciesDelegate == null)) {
                this.onBeginGetClientBackupPoliciesDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetClientBackupPolicies);
            }
            if ((this.onEndGetClientBackupPoliciesDelegate == null)) {
                this.onEndGetClientBackupPoliciesDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetClientBackupPolicies);
            }
            if ((this.onGetClientBackupPoliciesCompletedDelegate == null)) {
                this.onGetClientBackupPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetClientBackupPoliciesCompleted);
            }
            // One-element array holding the boxed Guid.
            base.InvokeAsync(this.onBeginGetClientBackupPoliciesDelegate, new object[] {
                        agentGuid}, this.onEndGetClientBackupPoliciesDelegate, this.onGetClientBackupPoliciesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes no operation arguments, only the callback and state that the asynchronous pattern
        /// needs.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetConnectedAgents(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConnectedAgents(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Agent sequence reported by the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.Agent> ManagementServer.ManagementService.IManagementService.EndGetConnectedAgents(System.IAsyncResult result) {
            return base.Channel.EndGetConnectedAgents(result);
        }
        
        /// <summary>
        /// inValues is never read, which is why GetConnectedAgentsAsync can pass null for the
        /// argument array.
        /// </summary>
        private System.IAsyncResult OnBeginGetConnectedAgents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetConnectedAgents(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the Agent sequence for e.Results.
        /// </summary>
        private object[] OnEndGetConnectedAgents(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.Agent> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetConnectedAgents(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetConnectedAgentsCompleted only when subscribed.
        /// </summary>
        private void OnGetConnectedAgentsCompleted(object state) {
            if ((this.GetConnectedAgentsCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetConnectedAgentsCompleted(this, new GetConnectedAgentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetConnectedAgentsAsync() {
            // Passes a null userState.
            this.GetConnectedAgentsAsync(null);
        }
        
        /// <remarks/>
        public void GetConnectedAgentsAsync(object userState) {
            // Lazily creates the three GetConnectedAgents delegates.
            if ((this.onBeginGetConnectedAgentsDelegate == null)) {
                this.onBeginGetConnectedAgentsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetConnectedAgents);
            }
            if ((this.onEndGetConnectedAgentsDelegate == null)) {
                this.onEndGetConnectedAgentsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetConnectedAgents);
            }
            if ((this.onGetConnectedAgentsCompletedDelegate == null)) {
                this.onGetConnectedAgentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetConnectedAgentsCompleted);
            }
            // With no arguments to send, null is passed in place of the argument array;
            // OnBeginGetConnectedAgents never indexes it.
            base.InvokeAsync(this.onBeginGetConnectedAgentsDelegate, null, this.onEndGetConnectedAgentsDelegate, this.onGetConnectedAgentsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the user name to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetCurrentStatusAndAlertsForUser(string userName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCurrentStatusAndAlertsForUser(userName, callback, asyncState);
        }
        
        /// <summary>
        /// Returns a single StatusObject for the user given to the Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.StatusObject ManagementServer.ManagementService.IManagementService.EndGetCurrentStatusAndAlertsForUser(System.IAsyncResult result) {
            return base.Channel.EndGetCurrentStatusAndAlertsForUser(result);
        }
        
        /// <summary>
        /// Reads a single string argument.
        /// </summary>
        private System.IAsyncResult OnBeginGetCurrentStatusAndAlertsForUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // A reference cast, so a null userName passes through to the channel instead of
            // failing here.
            string userName = ((string)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetCurrentStatusAndAlertsForUser(userName, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the StatusObject in a one-element array.
        /// </summary>
        private object[] OnEndGetCurrentStatusAndAlertsForUser(System.IAsyncResult result) {
            ManagementServer.ManagementService.StatusObject retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetCurrentStatusAndAlertsForUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCurrentStatusAndAlertsForUserCompleted when a handler is attached.
        /// </summary>
        private void OnGetCurrentStatusAndAlertsForUserCompleted(object state) {
            if ((this.GetCurrentStatusAndAlertsForUserCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCurrentStatusAndAlertsForUserCompleted(this, new GetCurrentStatusAndAlertsForUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCurrentStatusAndAlertsForUserAsync(string userName) {
            // Null userState overload.
            this.GetCurrentStatusAndAlertsForUserAsync(userName, null);
        }
        
        /// <remarks/>
        public void GetCurrentStatusAndAlertsForUserAsync(string userName, object userState) {
            // Caches this operation's delegates on first use.
            if ((this.onBeginGetCurrentStatusAndAlertsForUserDelegate == null)) {
                this.onBeginGetCurrentStatusAndAlertsForUserDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetCurrentStatusAndAlertsForUser);
            }
            if ((this.onEndGetCurrentStatusAndAlertsForUserDelegate == null)) {
                this.onEndGetCurrentStatusAndAlertsForUserDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetCurrentStatusAndAlertsForUser);
            }
            if ((this.onGetCurrentStatusAndAlertsForUserCompletedDelegate == null)) {
                this.onGetCurrentStatusAndAlertsForUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCurrentStatusAndAlertsForUserCompleted);
            }
            // userName is the only entry, at index 0.
            base.InvokeAsync(this.onBeginGetCurrentStatusAndAlertsForUserDelegate, new object[] {
                        userName}, this.onEndGetCurrentStatusAndAlertsForUserDelegate, this.onGetCurrentStatusAndAlertsForUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the long selection id to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetCustomSelectionPaths(long customSelectionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCustomSelectionPaths(customSelectionId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the custom_selection_paths sequence from the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.custom_selection_paths> ManagementServer.ManagementService.IManagementService.EndGetCustomSelectionPaths(System.IAsyncResult result) {
            return base.Channel.EndGetCustomSelectionPaths(result);
        }
        
        /// <summary>
        /// Reads one long from inValues[0].
        /// </summary>
        private System.IAsyncResult OnBeginGetCustomSelectionPaths(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // The value must be boxed as long, which the long parameter of
            // GetCustomSelectionPathsAsync ensures.
            long customSelectionId = ((long)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetCustomSelectionPaths(customSelectionId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the path sequence in the result array.
        /// </summary>
        private object[] OnEndGetCustomSelectionPaths(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.custom_selection_paths> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetCustomSelectionPaths(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCustomSelectionPathsCompleted only when subscribed.
        /// </summary>
        private void OnGetCustomSelectionPathsCompleted(object state) {
            if ((this.GetCustomSelectionPathsCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCustomSelectionPathsCompleted(this, new GetCustomSelectionPathsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCustomSelectionPathsAsync(long customSelectionId) {
            // Null userState overload.
            this.GetCustomSelectionPathsAsync(customSelectionId, null);
        }
        
        /// <remarks/>
        public void GetCustomSelectionPathsAsync(long customSelectionId, object userState) {
            // Lazily creates the delegates for GetCustomSelectionPaths.
            if ((this.onBeginGetCustomSelectionPathsDelegate == null)) {
                this.onBeginGetCustomSelectionPathsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetCustomSelectionPaths);
            }
            if ((this.onEndGetCustomSelectionPathsDelegate == null)) {
                this.onEndGetCustomSelectionPathsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetCustomSelectionPaths);
            }
            if ((this.onGetCustomSelectionPathsCompletedDelegate == null)) {
                this.onGetCustomSelectionPathsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCustomSelectionPathsCompleted);
            }
            // customSelectionId is boxed as the single argument.
            base.InvokeAsync(this.onBeginGetCustomSelectionPathsDelegate, new object[] {
                        customSelectionId}, this.onEndGetCustomSelectionPathsDelegate, this.onGetCustomSelectionPathsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the integer selection type to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetCustomSelections(int customSelectionType, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCustomSelections(customSelectionType, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the custom_selection sequence from the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.custom_selection> ManagementServer.ManagementService.IManagementService.EndGetCustomSelections(System.IAsyncResult result) {
            return base.Channel.EndGetCustomSelections(result);
        }
        
        /// <summary>
        /// Reads one int from inValues[0].
        /// </summary>
        private System.IAsyncResult OnBeginGetCustomSelections(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Requires a boxed int; a boxed long at this index would throw InvalidCastException.
            int customSelectionType = ((int)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetCustomSelections(customSelectionType, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the selection sequence for e.Results.
        /// </summary>
        private object[] OnEndGetCustomSelections(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.custom_selection> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetCustomSelections(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCustomSelectionsCompleted when a handler is attached.
        /// </summary>
        private void OnGetCustomSelectionsCompleted(object state) {
            if ((this.GetCustomSelectionsCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCustomSelectionsCompleted(this, new GetCustomSelectionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCustomSelectionsAsync(int customSelectionType) {
            // Null userState overload.
            this.GetCustomSelectionsAsync(customSelectionType, null);
        }
        
        /// <remarks/>
        public void GetCustomSelectionsAsync(int customSelectionType, object userState) {
            // Caches the GetCustomSelections delegates on first use.
            if ((this.onBeginGetCustomSelectionsDelegate == null)) {
                this.onBeginGetCustomSelectionsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetCustomSelections);
            }
            if ((this.onEndGetCustomSelectionsDelegate == null)) {
                this.onEndGetCustomSelectionsDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetCustomSelections);
            }
            if ((this.onGetCustomSelectionsCompletedDelegate == null)) {
                this.onGetCustomSelectionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCustomSelectionsCompleted);
            }
            // customSelectionType is boxed as int at index 0.
            base.InvokeAsync(this.onBeginGetCustomSelectionsDelegate, new object[] {
                        customSelectionType}, this.onEndGetCustomSelectionsDelegate, this.onGetCustomSelectionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the group id to the channel proxy.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetGroupById(long groupId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetGroupById(groupId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Group1 object for the id passed to BeginGetGroupById.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.Group1 ManagementServer.ManagementService.IManagementService.EndGetGroupById(System.IAsyncResult result) {
            return base.Channel.EndGetGroupById(result);
        }
        
        /// <summary>
        /// Begin step for the GetGroupById operation, used with InvokeAsync like the others.
        /// </summary>
        private System.IAsyncResult OnBeginGetGroupById(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxes a long, so the argument array must hold the id boxed as long.
            long groupId = ((long)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetGroupById(groupId, callback, asyncState);
        }
        
        /// <summary>
        /// Calls the End member, which surfaces any fault, and wraps the Group1 result.
        /// </summary>
        private object[] OnEndGetGroupById(System.IAsyncResult result) {
            ManagementServer.ManagementService.Group1 retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetGroupById(result);
            // One-element array, with the Group1 at index 0.
            return new object[] {
                    retVal};
        }
    }
}
