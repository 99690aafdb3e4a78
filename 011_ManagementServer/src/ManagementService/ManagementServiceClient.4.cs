/*
 * Turns the management service's Begin/End operation pairs into event-based asynchronous calls on
 * a WCF duplex client, using ClientBase.InvokeAsync. For each operation, the public Async method
 * creates three delegates on first use, caches them in fields, and passes InvokeAsync the
 * arguments packed into an object array. InvokeAsync calls the begin delegate, which calls
 * VerifyCallbackEvents, unpacks the array by index and starts the call through an explicit
 * IManagementService Begin that forwards to base.Channel. When the call finishes, the end delegate
 * calls the matching End and wraps its return value in an array. The completed callback is then
 * posted to the caller's synchronization context and raises the operation's Completed event with
 * results, error, cancel flag and user state. The index order used when packing must match the
 * order used when unpacking.
 */
namespace ManagementServer.ManagementService {
    using System;
    
    
    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<IManagementService>, IManagementService, IManagementServiceClient, System.ServiceModel.ICommunicationObject {

    /// <summary>
    /// The delete operation returns nothing, so this step only completes the channel call and hands
    /// back null instead of a results array. Any fault thrown by End is caught by InvokeAsync and
    /// reported as the completion error.
    /// </summary>
    private object[] OnEndDeleteHypervisor(System.IAsyncResult result) {
            ((IManagementService)(this)).EndDeleteHypervisor(result);
            return null;
        }
        
        /// <summary>
        /// Runs on the synchronization context captured when DeleteHypervisorAsync was called. With
        /// no return value to carry, it raises plain AsyncCompletedEventArgs holding only error,
        /// cancel flag and user state.
        /// </summary>
        private void OnDeleteHypervisorCompleted(object state) {
            // When the event has no subscribers nothing is raised, so the outcome of the call,
            // including any error in e.Error, is not observed by anyone.
            if ((this.DeleteHypervisorCompleted != null)) {
                // The cast holds because InvokeAsync always posts its own
                // InvokeAsyncCompletedEventArgs as the state object to this callback.
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Results from the args are dropped here because OnEndDeleteHypervisor returns
                // null for this void operation.
                this.DeleteHypervisorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Async call to delete a hypervisor on the agent.
        /// </summary>
        /// <param name="agentId">Specify agent id with which the hypervisor is associated.</param>
        public void DeleteHypervisorAsync(System.Guid agentId, System.Guid hypervisorId) {
            // A null user state means the completed event reports UserState as null, so
            // overlapping deletes started through this overload cannot be told apart by that
            // value.
            this.DeleteHypervisorAsync(agentId, hypervisorId, null);
        }

        /// <summary>
        /// Async call to delete a hypervisor on the agent.
        /// </summary>
        /// <param name="agentId">Specify agent id with which the hypervisor is associated.</param>
        public void DeleteHypervisorAsync(System.Guid agentId, System.Guid hypervisorId, object userState) {
            // Each delegate is built only when its field is still null and is reused afterwards.
            // All three must be set before InvokeAsync, which uses them in the order begin, end,
            // completed.
            if ((this.onBeginDeleteHypervisorDelegate == null)) {
                this.onBeginDeleteHypervisorDelegate = new BeginOperationDelegate(this.OnBeginDeleteHypervisor);
            }
            if ((this.onEndDeleteHypervisorDelegate == null)) {
                this.onEndDeleteHypervisorDelegate = new EndOperationDelegate(this.OnEndDeleteHypervisor);
            }
            if ((this.onDeleteHypervisorCompletedDelegate == null)) {
                this.onDeleteHypervisorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteHypervisorCompleted);
            }
            // InvokeAsync hands this array unchanged to the begin delegate, so the order agentId
            // then hypervisorId is the order that delegate must unpack. Both values are Guid, so
            // swapping them would not fail a cast; it would send the ids to the wrong parameters.
            base.InvokeAsync(this.onBeginDeleteHypervisorDelegate, new object[] {
                        agentId,
                        hypervisorId}, this.onEndDeleteHypervisorDelegate, this.onDeleteHypervisorCompletedDelegate, userState);
        }
    
        /// <summary>
        /// This explicit implementation is reachable only through an IManagementService reference
        /// and passes straight to the channel proxy held by ClientBase. EditorBrowsable Advanced
        /// hides it from default IntelliSense listings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginEmptyAgentXspDeviceTemporaryFolder(System.Guid agentGuid, AgentXspDevice xspDevice, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEmptyAgentXspDeviceTemporaryFolder(agentGuid, xspDevice, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by the matching Begin call. It returns the
        /// service's CallbackActionResult or throws whatever fault the call produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.CallbackActionResult IManagementService.EndEmptyAgentXspDeviceTemporaryFolder(System.IAsyncResult result) {
            return base.Channel.EndEmptyAgentXspDeviceTemporaryFolder(result);
        }
        
        /// <summary>
        /// InvokeAsync calls this with the array built in EmptyAgentXspDeviceTemporaryFolderAsync
        /// and its own callback. VerifyCallbackEvents runs before the channel is used.
        /// </summary>
        private System.IAsyncResult OnBeginEmptyAgentXspDeviceTemporaryFolder(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Index 0 holds the Guid and index 1 the device, matching the packing order in the
            // public Async method. A mismatch would throw InvalidCastException here instead of
            // reaching the service.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            AgentXspDevice xspDevice = ((AgentXspDevice)(inValues[1]));
            // The cast to the interface is required because Begin is implemented explicitly and
            // cannot be called through the class type.
            return ((IManagementService)(this)).BeginEmptyAgentXspDeviceTemporaryFolder(agentGuid, xspDevice, callback, asyncState);
        }
        
        /// <summary>
        /// The single CallbackActionResult is wrapped in a one-element array because InvokeAsync
        /// expects the end delegate to return an object array, which it stores as Results.
        /// </summary>
        private object[] OnEndEmptyAgentXspDeviceTemporaryFolder(System.IAsyncResult result) {
            ManagementServer.ManagementService.CallbackActionResult retVal = ((IManagementService)(this)).EndEmptyAgentXspDeviceTemporaryFolder(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Only raises the event when a handler is attached; otherwise the completion is dropped.
        /// </summary>
        private void OnEmptyAgentXspDeviceTemporaryFolderCompleted(object state) {
            if ((this.EmptyAgentXspDeviceTemporaryFolderCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is the array from OnEndEmptyAgentXspDeviceTemporaryFolder. If End
                // threw, InvokeAsync stores that exception in e.Error and Results is then null, so
                // handlers should check Error before reading the result.
                this.EmptyAgentXspDeviceTemporaryFolderCompleted(this, new EmptyAgentXspDeviceTemporaryFolderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Async call to empty the temporary folder of the specified XSP device on the agent.
        /// </summary>
        /// <param name="agentGuid">Agent unique Id.</param>
        /// <param name="xspDevice">XSP Device for which to empty temporary file store.</param>
        public void EmptyAgentXspDeviceTemporaryFolderAsync(System.Guid agentGuid, AgentXspDevice xspDevice) {
            // Forwards with a null user state, so completions from this overload report a null
            // UserState.
            this.EmptyAgentXspDeviceTemporaryFolderAsync(agentGuid, xspDevice, null);
        }

        /// <summary>
        /// Async call to empty the temporary folder of the specified XSP device on the agent.
        /// </summary>
        /// <param name="agentGuid">Agent unique Id.</param>
        /// <param name="xspDevice">XSP Device for which to empty temporary file store.</param>
        public void EmptyAgentXspDeviceTemporaryFolderAsync(System.Guid agentGuid, AgentXspDevice xspDevice, object userState) {
            // The begin, end and completed delegates are created lazily, once per client instance,
            // and reused on later calls of this operation.
            if ((this.onBeginEmptyAgentXspDeviceTemporaryFolderDelegate == null)) {
                this.onBeginEmptyAgentXspDeviceTemporaryFolderDelegate = new BeginOperationDelegate(this.OnBeginEmptyAgentXspDeviceTemporaryFolder);
            }
            if ((this.onEndEmptyAgentXspDeviceTemporaryFolderDelegate == null)) {
                this.onEndEmptyAgentXspDeviceTemporaryFolderDelegate = new EndOperationDelegate(this.OnEndEmptyAgentXspDeviceTemporaryFolder);
            }
            if ((this.onEmptyAgentXspDeviceTemporaryFolderCompletedDelegate == null)) {
                this.onEmptyAgentXspDeviceTemporaryFolderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEmptyAgentXspDeviceTemporaryFolderCompleted);
            }
            // The device object goes into the array as a reference, and the Guid is boxed.
            // OnBeginEmptyAgentXspDeviceTemporaryFolder reads them back in this same order.
            base.InvokeAsync(this.onBeginEmptyAgentXspDeviceTemporaryFolderDelegate, new object[] {
                        agentGuid,
                        xspDevice}, this.onEndEmptyAgentXspDeviceTemporaryFolderDelegate, this.onEmptyAgentXspDeviceTemporaryFolderCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Forwards to the channel proxy. The agent is identified by a long id here, not by the
        /// Guid used for device operations.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAgentActiveJob(long agentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAgentActiveJob(agentId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the JobHistory produced by the service for the call that was started with the
        /// given IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.JobHistory IManagementService.EndGetAgentActiveJob(System.IAsyncResult result) {
            return base.Channel.EndGetAgentActiveJob(result);
        }
        
        /// <summary>
        /// Like the other begin steps, it calls VerifyCallbackEvents before unpacking its single
        /// argument and starting the call.
        /// </summary>
        private System.IAsyncResult OnBeginGetAgentActiveJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxing needs the exact boxed type. GetAgentActiveJobAsync takes a long, so the
            // array holds a boxed long; a boxed 42L unboxes here, while a boxed int 42 would throw
            // InvalidCastException.
            long agentId = ((long)(inValues[0]));
            return ((IManagementService)(this)).BeginGetAgentActiveJob(agentId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the JobHistory in a one-element array for InvokeAsync to carry to the completed
        /// callback as Results.
        /// </summary>
        private object[] OnEndGetAgentActiveJob(System.IAsyncResult result) {
            ManagementServer.ManagementService.JobHistory retVal = ((IManagementService)(this)).EndGetAgentActiveJob(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted by InvokeAsync to the caller's context after the end step has run or failed.
        /// </summary>
        private void OnGetAgentActiveJobCompleted(object state) {
            if ((this.GetAgentActiveJobCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // The event args receive the whole results array together with error, cancel flag
                // and the caller's user state.
                this.GetAgentActiveJobCompleted(this, new GetAgentActiveJobCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Get the active job of the agent with the specified id.
        /// </summary>
        /// <param name="agentId">Agent Id with which the active job is associated.</param>
        public void GetAgentActiveJobAsync(long agentId) {
            // Overload without user state. It delegates to the full overload with null.
            this.GetAgentActiveJobAsync(agentId, null);
        }

        /// <summary>
        /// Get the active job of the agent with the specified id.
        /// </summary>
        /// <param name="agentId">Agent Id with which the active job is associated.</param>
        public void GetAgentActiveJobAsync(long agentId, object userState) {
            // The cached delegates are shared by every GetAgentActiveJobAsync call on this client
            // instance.
            if ((this.onBeginGetAgentActiveJobDelegate == null)) {
                this.onBeginGetAgentActiveJobDelegate = new BeginOperationDelegate(this.OnBeginGetAgentActiveJob);
            }
            if ((this.onEndGetAgentActiveJobDelegate == null)) {
                this.onEndGetAgentActiveJobDelegate = new EndOperationDelegate(this.OnEndGetAgentActiveJob);
            }
            if ((this.onGetAgentActiveJobCompletedDelegate == null)) {
                this.onGetAgentActiveJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAgentActiveJobCompleted);
            }
            // A single boxed long is packed at index 0, which is the only index
            // OnBeginGetAgentActiveJob reads.
            base.InvokeAsync(this.onBeginGetAgentActiveJobDelegate, new object[] {
                        agentId}, this.onEndGetAgentActiveJobDelegate, this.onGetAgentActiveJobCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Forwards the lookup to the channel proxy, taking the long agent id and the callback
        /// supplied by InvokeAsync.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAgentById(long agentId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAgentById(agentId, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the lookup and returns the Agent from the service, or rethrows the fault the
        /// call produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.Agent IManagementService.EndGetAgentById(System.IAsyncResult result) {
            return base.Channel.EndGetAgentById(result);
        }
        
        /// <summary>
        /// Reached only through InvokeAsync, which passes the array packed in GetAgentByIdAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAgentById(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Index 0 must hold a boxed long, which GetAgentByIdAsync guarantees through its long
            // parameter.
            long agentId = ((long)(inValues[0]));
            return ((IManagementService)(this)).BeginGetAgentById(agentId, callback, asyncState);
        }
        
        /// <summary>
        /// The Agent is returned as element 0 of a new array, which becomes e.Results in the
        /// completed callback.
        /// </summary>
        private object[] OnEndGetAgentById(System.IAsyncResult result) {
            ManagementServer.ManagementService.Agent retVal = ((IManagementService)(this)).EndGetAgentById(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Without a subscriber to GetAgentByIdCompleted, the fetched agent is discarded.
        /// </summary>
        private void OnGetAgentByIdCompleted(object state) {
            if ((this.GetAgentByIdCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // GetAgentByIdCompletedEventArgs is built from the results array, error, cancel
                // flag and user state.
                this.GetAgentByIdCompleted(this, new GetAgentByIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Async call to fetch agent information.
        /// </summary>
        /// <param name="agentId">Specify agent id.</param>
        public void GetAgentByIdAsync(long agentId) {
            // Passes null as user state to the full overload.
            this.GetAgentByIdAsync(agentId, null);
        }

        /// <summary>
        /// Async call to fetch agent information.
        /// </summary>
        /// <param name="agentId">Specify agent id.</param>
        public void GetAgentByIdAsync(long agentId, object userState) {
            // On the first call the begin, end and completed delegates are created; later calls
            // find them set and reuse them.
            if ((this.onBeginGetAgentByIdDelegate == null)) {
                this.onBeginGetAgentByIdDelegate = new BeginOperationDelegate(this.OnBeginGetAgentById);
            }
            if ((this.onEndGetAgentByIdDelegate == null)) {
                this.onEndGetAgentByIdDelegate = new EndOperationDelegate(this.OnEndGetAgentById);
            }
            if ((this.onGetAgentByIdCompletedDelegate == null)) {
                this.onGetAgentByIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAgentByIdCompleted);
            }
            // The only argument, the agent id, is packed alone into the array for the begin step.
            base.InvokeAsync(this.onBeginGetAgentByIdDelegate, new object[] {
                        agentId}, this.onEndGetAgentByIdDelegate, this.onGetAgentByIdCompletedDelegate, userState);
        }
    
        /// <summary>
        /// The refresh flag is passed through unchanged; what the service does with it is decided
        /// on the service side.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAgentDevices(System.Guid agentGuid, bool refreshDevicesFromAgent, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAgentDevices(agentGuid, refreshDevicesFromAgent, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the device sequence produced by the service for this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<AgentDevice> IManagementService.EndGetAgentDevices(System.IAsyncResult result) {
            return base.Channel.EndGetAgentDevices(result);
        }
        
        /// <summary>
        /// Unpacks two arguments in the order GetAgentDevicesAsync packed them: the Guid at index
        /// 0, the bool at index 1.
        /// </summary>
        private System.IAsyncResult OnBeginGetAgentDevices(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            // The flag is unboxed as bool. If an index were shifted, the Guid and bool casts would
            // fail with InvalidCastException rather than passing wrong values.
            bool refreshDevicesFromAgent = ((bool)(inValues[1]));
            return ((IManagementService)(this)).BeginGetAgentDevices(agentGuid, refreshDevicesFromAgent, callback, asyncState);
        }
        
        /// <summary>
        /// The IEnumerable is placed in the results array as returned; nothing here enumerates or
        /// copies it.
        /// </summary>
        private object[] OnEndGetAgentDevices(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<AgentDevice> retVal = ((IManagementService)(this)).EndGetAgentDevices(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured context, so handlers of GetAgentDevicesCompleted that update UI
        /// state do not need to marshal back to the UI thread.
        /// </summary>
        private void OnGetAgentDevicesCompleted(object state) {
            if ((this.GetAgentDevicesCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAgentDevicesCompleted(this, new GetAgentDevicesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Async call to get devices for the specified agent.
        /// </summary>
        /// <param name="agentGuid">Specify agent id.</param>
        /// <param name="refreshDevicesFromAgent">True to refresh the list from the agent,otherwise false to get from local DB</param>
        public void GetAgentDevicesAsync(System.Guid agentGuid, bool refreshDevicesFromAgent) {
            // Keeps the caller's refresh choice and supplies null as user state.
            this.GetAgentDevicesAsync(agentGuid, refreshDevicesFromAgent, null);
        }

        /// <summary>
        /// Async call to get devices for the specified agent.
        /// </summary>
        /// <param name="agentGuid">Specify agent id.</param>
        /// <param name="refreshDevicesFromAgent">True to refresh the list from the agent,otherwise false to get from local DB</param>
        public void GetAgentDevicesAsync(System.Guid agentGuid, bool refreshDevicesFromAgent, object userState) {
            // The same lazy, cache-once delegate setup used by the other operations in this class.
            if ((this.onBeginGetAgentDevicesDelegate == null)) {
                this.onBeginGetAgentDevicesDelegate = new BeginOperationDelegate(this.OnBeginGetAgentDevices);
            }
            if ((this.onEndGetAgentDevicesDelegate == null)) {
                this.onEndGetAgentDevicesDelegate = new EndOperationDelegate(this.OnEndGetAgentDevices);
            }
            if ((this.onGetAgentDevicesCompletedDelegate == null)) {
                this.onGetAgentDevicesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAgentDevicesCompleted);
            }
            // The array order, agentGuid then refreshDevicesFromAgent, must stay in step with the
            // indexes read in OnBeginGetAgentDevices.
            base.InvokeAsync(this.onBeginGetAgentDevicesDelegate, new object[] {
                        agentGuid,
                        refreshDevicesFromAgent}, this.onEndGetAgentDevicesDelegate, this.onGetAgentDevicesCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Forwards the agent id and both date bounds to the channel in the same order they were
        /// received.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAgentJobHistory(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAgentJobHistory(agentId, startDateUtc, endDateUtc, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the job history sequence for the requested range, as produced by the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.JobHistory> IManagementService.EndGetAgentJobHistory(System.IAsyncResult result) {
            return base.Channel.EndGetAgentJobHistory(result);
        }
        
        /// <summary>
        /// Unpacks three values: agentId at 0, startDateUtc at 1 and endDateUtc at 2.
        /// </summary>
        private System.IAsyncResult OnBeginGetAgentJobHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            long agentId = ((long)(inValues[0]));
            // Both dates are DateTime, so swapped indexes would not fail a cast. For example,
            // packing (7, Mar 1, Mar 31) but reading index 2 as the start would ask the service
            // for Mar 31 to Mar 1.
            System.DateTime startDateUtc = ((System.DateTime)(inValues[1]));
            System.DateTime endDateUtc = ((System.DateTime)(inValues[2]));
            return ((IManagementService)(this)).BeginGetAgentJobHistory(agentId, startDateUtc, endDateUtc, callback, asyncState);
        }
        
        /// <summary>
        /// The history sequence becomes element 0 of the results array.
        /// </summary>
        private object[] OnEndGetAgentJobHistory(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.JobHistory> retVal = ((IManagementService)(this)).EndGetAgentJobHistory(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// When no handler is attached, the history result and any error are dropped.
        /// </summary>
        private void OnGetAgentJobHistoryCompleted(object state) {
            if ((this.GetAgentJobHistoryCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // GetAgentJobHistoryCompletedEventArgs is built from the results array, error,
                // cancel flag and user state.
                this.GetAgentJobHistoryCompleted(this, new GetAgentJobHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Async call to get the job history of the agent between the specified dates.
        /// </summary>
        /// <param name="agentId">Specify agent id with which the jobs are associated.</param>
        public void GetAgentJobHistoryAsync(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc) {
            // Passes both dates through unchanged; no check here ensures that the start date is
            // before the end date.
            this.GetAgentJobHistoryAsync(agentId, startDateUtc, endDateUtc, null);
        }

        /// <summary>
        /// Async call to get the job history of the agent between the specified dates.
        /// </summary>
        /// <param name="agentId">Specify agent id with which the jobs are associated.</param>
        public void GetAgentJobHistoryAsync(long agentId, System.DateTime startDateUtc, System.DateTime endDateUtc, object userState) {
            // Delegates are cached per client instance, as for the other operations.
            if ((this.onBeginGetAgentJobHistoryDelegate == null)) {
                this.onBeginGetAgentJobHistoryDelegate = new BeginOperationDelegate(this.OnBeginGetAgentJobHistory);
            }
            if ((this.onEndGetAgentJobHistoryDelegate == null)) {
                this.onEndGetAgentJobHistoryDelegate = new EndOperationDelegate(this.OnEndGetAgentJobHistory);
            }
            if ((this.onGetAgentJobHistoryCompletedDelegate == null)) {
                this.onGetAgentJobHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAgentJobHistoryCompleted);
            }
            // The dates are packed start first, then end, which is the order
            // OnBeginGetAgentJobHistory reads them by index.
            base.InvokeAsync(this.onBeginGetAgentJobHistoryDelegate, new object[] {
                        agentId,
                        startDateUtc,
                        endDateUtc}, this.onEndGetAgentJobHistoryDelegate, this.onGetAgentJobHistoryCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Forwards agent id, job id and log type to the channel in that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAgentJobLog(long agentId, long jobId, ManagementServer.ManagementService.LogFileType logFileType, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAgentJobLog(agentId, jobId, logFileType, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the JobXmlLog from the service, or throws the fault raised for the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.JobXmlLog IManagementService.EndGetAgentJobLog(System.IAsyncResult result) {
            return base.Channel.EndGetAgentJobLog(result);
        }
        
        /// <summary>
        /// Reads three indexes that must match GetAgentJobLogAsync: 0 agentId, 1 jobId, 2
        /// logFileType.
        /// </summary>
        private System.IAsyncResult OnBeginGetAgentJobLog(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            long agentId = ((long)(inValues[0]));
            // agentId and jobId are both long, so an order mismatch between packing and unpacking
            // would swap the ids without any cast error.
            long jobId = ((long)(inValues[1]));
            // The enum is unboxed as LogFileType; a boxed enum value unboxes only to its own enum
            // type or its underlying integral type.
            ManagementServer.ManagementService.LogFileType logFileType = ((ManagementServer.ManagementService.LogFileType)(inValues[2]));
            return ((IManagementService)(this)).BeginGetAgentJobLog(agentId, jobId, logFileType, callback, asyncState);
        }
        
        /// <summary>
        /// The log object is wrapped in a one-element array for InvokeAsync.
        /// </summary>
        private object[] OnEndGetAgentJobLog(System.IAsyncResult result) {
            ManagementServer.ManagementService.JobXmlLog retVal = ((IManagementService)(this)).EndGetAgentJobLog(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetAgentJobLogCompleted with the log result only when a handler is attached.
        /// </summary>
        private void OnGetAgentJobLogCompleted(object state) {
            if ((this.GetAgentJobLogCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAgentJobLogCompleted(this, new GetAgentJobLogCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Get the log associated with a specific job history and log type.
        /// </summary>
        /// <param name="agentId">Agent Id with which the specified job is associated.</param>
        /// <param name="jobId">Job Id for which the log is requested.</param>
        /// <param name="logFileType">The type of log requested.</param>
        public void GetAgentJobLogAsync(long agentId, long jobId, ManagementServer.ManagementService.LogFileType logFileType) {
            // Uses null user state, so concurrent log requests are distinguishable only by the
            // results they return.
            this.GetAgentJobLogAsync(agentId, jobId, logFileType, null);
        }

        /// <summary>
        /// Get the log associated with a specific job history and log type.
        /// </summary>
        /// <param name="agentId">Agent Id with which the specified job is associated.</param>
        /// <param name="jobId">Job Id for which the log is requested.</param>
        /// <param name="logFileType">The type of log requested.</param>
        public void GetAgentJobLogAsync(long agentId, long jobId, ManagementServer.ManagementService.LogFileType logFileType, object userState) {
            // Begin, end and completed delegates for this operation are created once and cached in
            // fields.
            if ((this.onBeginGetAgentJobLogDelegate == null)) {
                this.onBeginGetAgentJobLogDelegate = new BeginOperationDelegate(this.OnBeginGetAgentJobLog);
            }
            if ((this.onEndGetAgentJobLogDelegate == null)) {
                this.onEndGetAgentJobLogDelegate = new EndOperationDelegate(this.OnEndGetAgentJobLog);
            }
            if ((this.onGetAgentJobLogCompletedDelegate == null)) {
                this.onGetAgentJobLogCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAgentJobLogCompleted);
            }
            // Packs agentId, jobId and logFileType in that order; changing it requires the same
            // change in OnBeginGetAgentJobLog.
            base.InvokeAsync(this.onBeginGetAgentJobLogDelegate, new object[] {
                        agentId,
                        jobId,
                        logFileType}, this.onEndGetAgentJobLogDelegate, this.onGetAgentJobLogCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Looks up a single note by its own id, not by agent id.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAgentNote(long agentNoteId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAgentNote(agentNoteId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the AgentNote from the service for the call tied to this IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.AgentNote IManagementService.EndGetAgentNote(System.IAsyncResult result) {
            return base.Channel.EndGetAgentNote(result);
        }
        
        /// <summary>
        /// Checks callback events, then unpacks the note id from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetAgentNote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            long agentNoteId = ((long)(inValues[0]));
            return ((IManagementService)(this)).BeginGetAgentNote(agentNoteId, callback, asyncState);
        }
        
        /// <summary>
        /// The note is returned as the only element of the results array.
        /// </summary>
        private object[] OnEndGetAgentNote(System.IAsyncResult result) {
            ManagementServer.ManagementService.AgentNote retVal = ((IManagementService)(this)).EndGetAgentNote(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the caller's context after InvokeAsync has run the end step.
        /// </summary>
        private void OnGetAgentNoteCompleted(object state) {
            if ((this.GetAgentNoteCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAgentNoteCompleted(this, new GetAgentNoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Get the agent note with the specified id.
        /// </summary>
        /// <param name="agentNoteId">Id of the agent note to get.</param>
        public void GetAgentNoteAsync(long agentNoteId) {
            // Forwards to the full overload with null user state.
            this.GetAgentNoteAsync(agentNoteId, null);
        }

        /// <summary>
        /// Get the agent note with the specified id.
        /// </summary>
        /// <param name="agentNoteId">Id of the agent note to get.</param>
        public void GetAgentNoteAsync(long agentNoteId, object userState) {
            // Creates the begin delegate on first use only; the field keeps it for later calls.
            if ((this.onBeginGetAgentNoteDelegate == null)) {
                this.onBeginGetAgentNoteDelegate = new BeginOperationDelegate(this.OnBeginGetAgentNote);
            }
            if ((this.onEndGetAgentNoteDelegate == null)) {
                this.onEndGetAgentNoteDelegate = new EndOperationDelegate(this.OnEndGetAgentNote);
            }
            if ((this.onGetAgentNoteCompletedDelegate == null)) {
                this.onGetAgentNoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAgentNoteCompleted);
            }
            // Packs the note id as a boxed long at index 0.
            base.InvokeAsync(this.onBeginGetAgentNoteDelegate, new object[] {
                        agentNoteId}, this.onEndGetAgentNoteDelegate, this.onGetAgentNoteCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Takes no operation arguments, only the callback and state supplied by InvokeAsync.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAllActiveJobs(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllActiveJobs(callback, asyncState);
        }
        
        /// <summary>
        /// Returns the active jobs across agents as a sequence of JobHistory.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.JobHistory> IManagementService.EndGetAllActiveJobs(System.IAsyncResult result) {
            return base.Channel.EndGetAllActiveJobs(result);
        }
        
        /// <summary>
        /// inValues is null for this operation and is not read; only VerifyCallbackEvents runs
        /// before the call starts.
        /// </summary>
        private System.IAsyncResult OnBeginGetAllActiveJobs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            return ((IManagementService)(this)).BeginGetAllActiveJobs(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the job sequence in a one-element array, like the operations that take arguments.
        /// </summary>
        private object[] OnEndGetAllActiveJobs(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.JobHistory> retVal = ((IManagementService)(this)).EndGetAllActiveJobs(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Skips raising the event when nobody has subscribed to GetAllActiveJobsCompleted.
        /// </summary>
        private void OnGetAllActiveJobsCompleted(object state) {
            if ((this.GetAllActiveJobsCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // The result array, error, cancel flag and user state go into
                // GetAllActiveJobsCompletedEventArgs.
                this.GetAllActiveJobsCompleted(this, new GetAllActiveJobsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the query with null user state.
        /// </summary>
        public void GetAllActiveJobsAsync() {
            this.GetAllActiveJobsAsync(null);
        }

        /// <summary>
        /// Reuses cached delegates after the first call, as the other operations do.
        /// </summary>
        public void GetAllActiveJobsAsync(object userState) {
            if ((this.onBeginGetAllActiveJobsDelegate == null)) {
                this.onBeginGetAllActiveJobsDelegate = new BeginOperationDelegate(this.OnBeginGetAllActiveJobs);
            }
            if ((this.onEndGetAllActiveJobsDelegate == null)) {
                this.onEndGetAllActiveJobsDelegate = new EndOperationDelegate(this.OnEndGetAllActiveJobs);
            }
            if ((this.onGetAllActiveJobsCompletedDelegate == null)) {
                this.onGetAllActiveJobsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllActiveJobsCompleted);
            }
            // Passes null instead of an argument array because the operation has no parameters;
            // OnBeginGetAllActiveJobs does not read it.
            base.InvokeAsync(this.onBeginGetAllActiveJobsDelegate, null, this.onEndGetAllActiveJobsDelegate, this.onGetAllActiveJobsCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Forwards the agent id and content flag to the channel proxy.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAllAgentNotes(long agentId, bool includeNoteContent, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllAgentNotes(agentId, includeNoteContent, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the note sequence for the agent as produced by the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.AgentNote> IManagementService.EndGetAllAgentNotes(System.IAsyncResult result) {
            return base.Channel.EndGetAllAgentNotes(result);
        }
        
        /// <summary>
        /// Reads agentId at index 0 and includeNoteContent at index 1, the order used in
        /// GetAllAgentNotesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetAllAgentNotes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            long agentId = ((long)(inValues[0]));
            // The flag must be a boxed bool; the typed parameter on the public method ensures it.
            bool includeNoteContent = ((bool)(inValues[1]));
            return ((IManagementService)(this)).BeginGetAllAgentNotes(agentId, includeNoteContent, callback, asyncState);
        }
        
        /// <summary>
        /// The note sequence is passed through in a one-element array without being enumerated.
        /// </summary>
        private object[] OnEndGetAllAgentNotes(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.AgentNote> retVal = ((IManagementService)(this)).EndGetAllAgentNotes(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised only when a handler is attached to GetAllAgentNotesCompleted.
        /// </summary>
        private void OnGetAllAgentNotesCompleted(object state) {
            if ((this.GetAllAgentNotesCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAllAgentNotesCompleted(this, new GetAllAgentNotesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Get all agent notes.
        /// </summary>
        /// <param name="agentId">Specify agent id.</param>
        /// <param name="includeNoteContent">Indicates if the returned notes should also include the note content.</param>
        public void GetAllAgentNotesAsync(long agentId, bool includeNoteContent) {
            // Keeps the content flag and passes null as user state.
            this.GetAllAgentNotesAsync(agentId, includeNoteContent, null);
        }

        /// <summary>
        /// Get all agent notes.
        /// </summary>
        /// <param name="agentId">Specify agent id.</param>
        /// <param name="includeNoteContent">Indicates if the returned notes should also include the note content.</param>
        public void GetAllAgentNotesAsync(long agentId, bool includeNoteContent, object userState) {
            // The three delegates for this operation are lazily created and cached.
            if ((this.onBeginGetAllAgentNotesDelegate == null)) {
                this.onBeginGetAllAgentNotesDelegate = new BeginOperationDelegate(this.OnBeginGetAllAgentNotes);
            }
            if ((this.onEndGetAllAgentNotesDelegate == null)) {
                this.onEndGetAllAgentNotesDelegate = new EndOperationDelegate(this.OnEndGetAllAgentNotes);
            }
            if ((this.onGetAllAgentNotesCompletedDelegate == null)) {
                this.onGetAllAgentNotesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllAgentNotesCompleted);
            }
            // Packs agentId then includeNoteContent, the order the begin step unpacks them in.
            base.InvokeAsync(this.onBeginGetAllAgentNotesDelegate, new object[] {
                        agentId,
                        includeNoteContent}, this.onEndGetAllAgentNotesDelegate, this.onGetAllAgentNotesCompletedDelegate, userState);
        }
    
        /// <summary>
        /// Takes no operation arguments and forwards directly to the channel proxy.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IManagementService.BeginGetAllAgents(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAllAgents(callback, asyncState);
        }
        
        /// <summary>
        /// Returns every agent as produced by the service, or throws the fault raised for the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.Agent> IManagementService.EndGetAllAgents(System.IAsyncResult result) {
            return base.Channel.EndGetAllAgents(result);
        }
        
        /// <summary>
        /// Like the other parameterless operation, it ignores inValues and calls
        /// VerifyCallbackEvents before starting the call.
        /// </summary>
        private System.IAsyncResult OnBeginGetAllAgents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            return ((IManagementService)(this)).BeginGetAllAgents(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the agent sequence in a one-element array, which InvokeAsync passes to the
        /// completed callback as Results.
        /// </summary>
        private object[] OnEndGetAllAgents(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.Agent> retVal = ((IManagementService)(this)).EndGetAllAgents(result);
            return new object[] {
                    retVal};
        }
    }
}
