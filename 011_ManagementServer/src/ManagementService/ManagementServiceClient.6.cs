/*
 * Exposes management-service operations over a WCF duplex channel as raw Begin/End pairs and as
 * event-based XxxAsync methods with matching XxxCompleted events. An XxxAsync call builds its
 * three delegates on first use, packs its arguments into an object array, and passes everything to
 * ClientBase.InvokeAsync. The framework calls the OnBeginXxx delegate, which unpacks the array by
 * position and calls the interface Begin method, which forwards to base.Channel. When the reply
 * arrives, OnEndXxx calls the matching End method and wraps the result in a one-element array.
 * OnXxxCompleted is then posted through the synchronization context captured when InvokeAsync was
 * called, and it raises the XxxCompleted event. The cached delegate fields and the events are
 * per-instance state shared by every call of the same operation on this client.
 */
namespace ManagementServer.ManagementService {
    using System;
    
    
    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<IManagementService>, IManagementService, IManagementServiceClient, System.ServiceModel.ICommunicationObject {
        
        /// <summary>
        /// InvokeAsync posts this as the SendOrPostCallback once GetGroupById finishes. Its state
        /// carries the array from the end delegate, any exception the End call threw, the cancel
        /// flag and the caller's userState. If nothing has subscribed, the outcome is dropped, an
        /// error included, and nothing observes it.
        /// </summary>
        private void OnGetGroupByIdCompleted(object state) {
            if ((this.GetGroupByIdCompleted != null)) {
                // The cast is unconditional; it relies on InvokeAsync handing over its own
                // completed-args type as the posted state.
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // The four values are moved into the operation-specific event args, and this
                // client is passed as the sender, so handlers can tell which client instance
                // completed.
                this.GetGroupByIdCompleted(this, new GetGroupByIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so overlapping GetGroupById calls started through this overload
        /// cannot be told apart in the Completed handler by UserState.
        /// </summary>
        public void GetGroupByIdAsync(long groupId) {
            this.GetGroupByIdAsync(groupId, null);
        }
        
        public void GetGroupByIdAsync(long groupId, object userState) {
            // The three delegates are created on the first call and stored in fields, so later
            // calls reuse the same instances. They form one set: InvokeAsync starts the call with
            // the begin delegate, completes it with the end delegate on the same IAsyncResult, and
            // then posts the completion callback.
            if ((this.onBeginGetGroupByIdDelegate == null)) {
                this.onBeginGetGroupByIdDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetGroupById);
            }
            if ((this.onEndGetGroupByIdDelegate == null)) {
                this.onEndGetGroupByIdDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetGroupById);
            }
            if ((this.onGetGroupByIdCompletedDelegate == null)) {
                this.onGetGroupByIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetGroupByIdCompleted);
            }
            // groupId is boxed as a long in slot 0. The begin delegate receives this array as
            // inValues, so the order here is the contract it reads back.
            base.InvokeAsync(this.onBeginGetGroupByIdDelegate, new object[] {
                        groupId}, this.onEndGetGroupByIdDelegate, this.onGetGroupByIdCompletedDelegate, userState);
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this member from default IntelliSense listings. Because
        /// it is an explicit implementation, it is reachable only through an IManagementService
        /// reference. It hands groupNoteId straight to the channel proxy, which sends the request
        /// and invokes callback when a reply or fault arrives.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetGroupNote(long groupNoteId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetGroupNote(groupNoteId, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginGetGroupNote. On a WCF channel, End
        /// blocks until the reply is in, and a fault or communication failure surfaces here as an
        /// exception.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GroupNote ManagementServer.ManagementService.IManagementService.EndGetGroupNote(System.IAsyncResult result) {
            return base.Channel.EndGetGroupNote(result);
        }
        
        /// <summary>
        /// VerifyCallbackEvents runs before any request is started, so whatever it does happens
        /// ahead of the channel call for every event-based GetGroupNote.
        /// </summary>
        private System.IAsyncResult OnBeginGetGroupNote(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // This is an unboxing, so the stored object must be exactly a long. GetGroupNoteAsync
            // stores its long parameter, so the cast succeeds; a boxed int in slot 0 would throw
            // InvalidCastException.
            long groupNoteId = ((long)(inValues[0]));
            // The call goes through the interface cast because BeginGetGroupNote is an explicit
            // implementation and cannot be called on this directly.
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetGroupNote(groupNoteId, callback, asyncState);
        }
        
        /// <summary>
        /// InvokeAsync expects the outputs as an object array, so the single GroupNote is wrapped
        /// and arrives as the only element of Results. If EndGetGroupNote throws, InvokeAsync
        /// catches the exception and reports it as Error, and this array is never built.
        /// </summary>
        private object[] OnEndGetGroupNote(System.IAsyncResult result) {
            GroupNote retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetGroupNote(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The subscriber check happens at completion time, not when the call starts, so a handler
        /// attached after GetGroupNoteAsync was called still receives the result.
        /// </summary>
        private void OnGetGroupNoteCompleted(object state) {
            if ((this.GetGroupNoteCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetGroupNoteCompleted(this, new GetGroupNoteCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetGroupNoteAsync(long groupNoteId) {
            this.GetGroupNoteAsync(groupNoteId, null);
        }
        
        /// <summary>
        /// Example: GetGroupNoteAsync(42, tag) packs {42L} as the input array and hands tag to
        /// InvokeAsync, so the later GetGroupNoteCompleted event reports UserState equal to tag.
        /// </summary>
        public void GetGroupNoteAsync(long groupNoteId, object userState) {
            if ((this.onBeginGetGroupNoteDelegate == null)) {
                this.onBeginGetGroupNoteDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetGroupNote);
            }
            if ((this.onEndGetGroupNoteDelegate == null)) {
                this.onEndGetGroupNoteDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetGroupNote);
            }
            if ((this.onGetGroupNoteCompletedDelegate == null)) {
                this.onGetGroupNoteCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetGroupNoteCompleted);
            }
            base.InvokeAsync(this.onBeginGetGroupNoteDelegate, new object[] {
                        groupNoteId}, this.onEndGetGroupNoteDelegate, this.onGetGroupNoteCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Both bounds are forwarded unchanged. Nothing here checks that startDateUtc precedes
        /// endDateUtc or what Kind either value carries.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetJobHistories(System.DateTime startDateUtc, System.DateTime endDateUtc, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetJobHistories(startDateUtc, endDateUtc, callback, asyncState);
        }
        
        /// <summary>
        /// Returns whatever sequence the channel deserialised. The code here applies no null or
        /// empty check before handing it on.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<JobHistory> ManagementServer.ManagementService.IManagementService.EndGetJobHistories(System.IAsyncResult result) {
            return base.Channel.EndGetJobHistories(result);
        }
        
        private System.IAsyncResult OnBeginGetJobHistories(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // The dates are read by position, with slot 0 as the start and slot 1 as the end,
            // matching the array built in GetJobHistoriesAsync. Because both casts are to
            // DateTime, swapping the slots there would not fail; it would silently reverse the
            // range that is sent.
            System.DateTime startDateUtc = ((System.DateTime)(inValues[0]));
            System.DateTime endDateUtc = ((System.DateTime)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetJobHistories(startDateUtc, endDateUtc, callback, asyncState);
        }
        
        /// <summary>
        /// The whole sequence becomes a single element, so Results has length 1 even when no
        /// histories are returned.
        /// </summary>
        private object[] OnEndGetJobHistories(System.IAsyncResult result) {
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.JobHistory> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetJobHistories(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetJobHistoriesCompleted with the sequence, the error and the userState from the
        /// finished call. It does nothing when there is no subscriber.
        /// </summary>
        private void OnGetJobHistoriesCompleted(object state) {
            if ((this.GetJobHistoriesCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetJobHistoriesCompleted(this, new GetJobHistoriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Two-date overload with a null userState.
        /// </summary>
        public void GetJobHistoriesAsync(System.DateTime startDateUtc, System.DateTime endDateUtc) {
            this.GetJobHistoriesAsync(startDateUtc, endDateUtc, null);
        }
        
        public void GetJobHistoriesAsync(System.DateTime startDateUtc, System.DateTime endDateUtc, object userState) {
            if ((this.onBeginGetJobHistoriesDelegate == null)) {
                this.onBeginGetJobHistoriesDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetJobHistories);
            }
            if ((this.onEndGetJobHistoriesDelegate == null)) {
                this.onEndGetJobHistoriesDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetJobHistories);
            }
            if ((this.onGetJobHistoriesCompletedDelegate == null)) {
                this.onGetJobHistoriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetJobHistoriesCompleted);
            }
            // Example: GetJobHistoriesAsync(d1, d2) yields inValues = {d1, d2}. DateTime is a
            // value type, so the array holds boxed copies, and reassigning the caller's variables
            // afterwards does not change the request.
            base.InvokeAsync(this.onBeginGetJobHistoriesDelegate, new object[] {
                        startDateUtc,
                        endDateUtc}, this.onEndGetJobHistoriesDelegate, this.onGetJobHistoriesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// GetLicense takes no service arguments; only the callback and the state pass through to
        /// the channel.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetLicense(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicense(callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServerLicenseActivation ManagementServer.ManagementService.IManagementService.EndGetLicense(System.IAsyncResult result) {
            // The result is a ManagementServerLicenseActivation, returned as the channel gives it.
            return base.Channel.EndGetLicense(result);
        }
        
        /// <summary>
        /// inValues is never read here, which is why GetLicenseAsync can pass null as the input
        /// array without causing an index or null error.
        /// </summary>
        private System.IAsyncResult OnBeginGetLicense(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetLicense(callback, asyncState);
        }
        
        private object[] OnEndGetLicense(System.IAsyncResult result) {
            // The single license result is wrapped in an array to fit the end-delegate signature
            // InvokeAsync uses.
            ManagementServerLicenseActivation retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetLicense(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion for GetLicense follows the same rule: no subscriber means the result and any
        /// error go unseen.
        /// </summary>
        private void OnGetLicenseCompleted(object state) {
            if ((this.GetLicenseCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicenseCompleted(this, new GetLicenseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetLicenseAsync() {
            this.GetLicenseAsync(null);
        }
        
        public void GetLicenseAsync(object userState) {
            if ((this.onBeginGetLicenseDelegate == null)) {
                this.onBeginGetLicenseDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetLicense);
            }
            if ((this.onEndGetLicenseDelegate == null)) {
                this.onEndGetLicenseDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetLicense);
            }
            if ((this.onGetLicenseCompletedDelegate == null)) {
                this.onGetLicenseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicenseCompleted);
            }
            // Null takes the place of the input array because the operation has no parameters and
            // OnBeginGetLicense never indexes it.
            base.InvokeAsync(this.onBeginGetLicenseDelegate, null, this.onEndGetLicenseDelegate, this.onGetLicenseCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards agentGuid and the RestoreMedia value to the channel exactly as given.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetRestoreMediaList(System.Guid agentGuid, RestoreMedia restoreMedia, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRestoreMediaList(agentGuid, restoreMedia, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<RestoreMedia> ManagementServer.ManagementService.IManagementService.EndGetRestoreMediaList(System.IAsyncResult result) {
            // Returns the sequence of RestoreMedia items taken from the reply.
            return base.Channel.EndGetRestoreMediaList(result);
        }
        
        private System.IAsyncResult OnBeginGetRestoreMediaList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Slot 0 holds the Guid and slot 1 holds the RestoreMedia, in the order
            // GetRestoreMediaListAsync writes them. The Guid cast is an unboxing and needs an
            // exact Guid.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            RestoreMedia restoreMedia = ((RestoreMedia)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetRestoreMediaList(agentGuid, restoreMedia, callback, asyncState);
        }
        
        private object[] OnEndGetRestoreMediaList(System.IAsyncResult result) {
            // The list is wrapped as one element, so consumers of Results see a single entry
            // whatever the list length.
            System.Collections.Generic.IEnumerable<RestoreMedia> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetRestoreMediaList(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns the framework's completion args into GetRestoreMediaListCompletedEventArgs and
        /// raises the event on this client.
        /// </summary>
        private void OnGetRestoreMediaListCompleted(object state) {
            if ((this.GetRestoreMediaListCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRestoreMediaListCompleted(this, new GetRestoreMediaListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetRestoreMediaListAsync(System.Guid agentGuid, RestoreMedia restoreMedia) {
            this.GetRestoreMediaListAsync(agentGuid, restoreMedia, null);
        }
        
        public void GetRestoreMediaListAsync(System.Guid agentGuid, RestoreMedia restoreMedia, object userState) {
            if ((this.onBeginGetRestoreMediaListDelegate == null)) {
                this.onBeginGetRestoreMediaListDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetRestoreMediaList);
            }
            if ((this.onEndGetRestoreMediaListDelegate == null)) {
                this.onEndGetRestoreMediaListDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetRestoreMediaList);
            }
            if ((this.onGetRestoreMediaListCompletedDelegate == null)) {
                this.onGetRestoreMediaListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRestoreMediaListCompleted);
            }
            // Order is agentGuid then restoreMedia, which fixes slots 0 and 1 for
            // OnBeginGetRestoreMediaList.
            base.InvokeAsync(this.onBeginGetRestoreMediaListDelegate, new object[] {
                        agentGuid,
                        restoreMedia}, this.onEndGetRestoreMediaListDelegate, this.onGetRestoreMediaListCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends five request values to the channel in one call. secretKey is passed as is,
        /// alongside the session name and path.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetRestoreObjects(System.Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRestoreObjects(agentGuid, media, sessionName, path, secretKey, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<BackupSourceObject> ManagementServer.ManagementService.IManagementService.EndGetRestoreObjects(System.IAsyncResult result) {
            // Returns the BackupSourceObject sequence produced by the channel for the matching
            // Begin call.
            return base.Channel.EndGetRestoreObjects(result);
        }
        
        private System.IAsyncResult OnBeginGetRestoreObjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Five positional reads: slot 0 is the Guid, 1 the media, 2 sessionName, 3 path and 4
            // secretKey. Three of them are strings, so a misordered array in
            // GetRestoreObjectsAsync would pass every cast and send the wrong strings with no
            // error. A null slot casts to a null string without throwing.
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            RestoreMedia media = ((RestoreMedia)(inValues[1]));
            string sessionName = ((string)(inValues[2]));
            string path = ((string)(inValues[3]));
            string secretKey = ((string)(inValues[4]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetRestoreObjects(agentGuid, media, sessionName, path, secretKey, callback, asyncState);
        }
        
        private object[] OnEndGetRestoreObjects(System.IAsyncResult result) {
            // The returned sequence is wrapped as the single output InvokeAsync passes on to the
            // completion callback.
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.BackupSourceObject> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetRestoreObjects(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetRestoreObjectsCompleted with the wrapped result, any error and the caller's
        /// userState.
        /// </summary>
        private void OnGetRestoreObjectsCompleted(object state) {
            if ((this.GetRestoreObjectsCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRestoreObjectsCompleted(this, new GetRestoreObjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Five-argument overload that supplies a null userState.
        /// </summary>
        public void GetRestoreObjectsAsync(System.Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey) {
            this.GetRestoreObjectsAsync(agentGuid, media, sessionName, path, secretKey, null);
        }
        
        public void GetRestoreObjectsAsync(System.Guid agentGuid, RestoreMedia media, string sessionName, string path, string secretKey, object userState) {
            if ((this.onBeginGetRestoreObjectsDelegate == null)) {
                this.onBeginGetRestoreObjectsDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetRestoreObjects);
            }
            if ((this.onEndGetRestoreObjectsDelegate == null)) {
                this.onEndGetRestoreObjectsDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetRestoreObjects);
            }
            if ((this.onGetRestoreObjectsCompletedDelegate == null)) {
                this.onGetRestoreObjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRestoreObjectsCompleted);
            }
            // This array order defines slots 0 to 4 read back in OnBeginGetRestoreObjects. The
            // array holds references to the caller's string instances, which are immutable, so
            // they cannot change before the request is sent.
            base.InvokeAsync(this.onBeginGetRestoreObjectsDelegate, new object[] {
                        agentGuid,
                        media,
                        sessionName,
                        path,
                        secretKey}, this.onEndGetRestoreObjectsDelegate, this.onGetRestoreObjectsCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetRole(long roleId, System.AsyncCallback callback, object asyncState) {
            // Forwards roleId to the channel; the reply type for this operation is Role1.
            return base.Channel.BeginGetRole(roleId, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        Role1 ManagementServer.ManagementService.IManagementService.EndGetRole(System.IAsyncResult result) {
            return base.Channel.EndGetRole(result);
        }
        
        private System.IAsyncResult OnBeginGetRole(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxes slot 0 as a long, matching the long that GetRoleAsync stores.
            long roleId = ((long)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetRole(roleId, callback, asyncState);
        }
        
        private object[] OnEndGetRole(System.IAsyncResult result) {
            // The Role1 result is wrapped for InvokeAsync. An exception from EndGetRole is
            // reported as Error instead.
            Role1 retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetRole(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetRoleCompleted if any handler is attached.
        /// </summary>
        private void OnGetRoleCompleted(object state) {
            if ((this.GetRoleCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRoleCompleted(this, new GetRoleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetRoleAsync(long roleId) {
            this.GetRoleAsync(roleId, null);
        }
        
        public void GetRoleAsync(long roleId, object userState) {
            if ((this.onBeginGetRoleDelegate == null)) {
                this.onBeginGetRoleDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetRole);
            }
            if ((this.onEndGetRoleDelegate == null)) {
                this.onEndGetRoleDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetRole);
            }
            if ((this.onGetRoleCompletedDelegate == null)) {
                this.onGetRoleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRoleCompleted);
            }
            // Packs roleId alone into slot 0.
            base.InvokeAsync(this.onBeginGetRoleDelegate, new object[] {
                        roleId}, this.onEndGetRoleDelegate, this.onGetRoleCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetUser(string userName, System.AsyncCallback callback, object asyncState) {
            // userName is forwarded unchanged; nothing here validates a null or empty name before
            // the request is sent.
            return base.Channel.BeginGetUser(userName, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        User1 ManagementServer.ManagementService.IManagementService.EndGetUser(System.IAsyncResult result) {
            return base.Channel.EndGetUser(result);
        }
        
        private System.IAsyncResult OnBeginGetUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Casting to string does not throw on a null slot, unlike the long unboxing in the
            // id-based operations, so a null userName reaches the channel.
            string userName = ((string)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetUser(userName, callback, asyncState);
        }
        
        private object[] OnEndGetUser(System.IAsyncResult result) {
            // Wraps the User1 result returned for the name lookup.
            User1 retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the GetUser outcome through GetUserCompleted; with no handler, it is discarded.
        /// </summary>
        private void OnGetUserCompleted(object state) {
            if ((this.GetUserCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserCompleted(this, new GetUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetUserAsync(string userName) {
            this.GetUserAsync(userName, null);
        }
        
        public void GetUserAsync(string userName, object userState) {
            if ((this.onBeginGetUserDelegate == null)) {
                this.onBeginGetUserDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetUser);
            }
            if ((this.onEndGetUserDelegate == null)) {
                this.onEndGetUserDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetUser);
            }
            if ((this.onGetUserCompletedDelegate == null)) {
                this.onGetUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserCompleted);
            }
            // Packs userName into slot 0.
            base.InvokeAsync(this.onBeginGetUserDelegate, new object[] {
                        userName}, this.onEndGetUserDelegate, this.onGetUserCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetUserById(long userId, System.AsyncCallback callback, object asyncState) {
            // Looks a user up by numeric id; the reply type is User1, the same type the name-based
            // GetUser returns.
            return base.Channel.BeginGetUserById(userId, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        User1 ManagementServer.ManagementService.IManagementService.EndGetUserById(System.IAsyncResult result) {
            return base.Channel.EndGetUserById(result);
        }
        
        private System.IAsyncResult OnBeginGetUserById(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxing requires slot 0 to hold a long, which GetUserByIdAsync guarantees by boxing
            // its long parameter.
            long userId = ((long)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetUserById(userId, callback, asyncState);
        }
        
        private object[] OnEndGetUserById(System.IAsyncResult result) {
            // Wraps the User1 result from the id lookup.
            User1 retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetUserById(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetUserByIdCompleted with the outcome of the id lookup.
        /// </summary>
        private void OnGetUserByIdCompleted(object state) {
            if ((this.GetUserByIdCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserByIdCompleted(this, new GetUserByIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetUserByIdAsync(long userId) {
            this.GetUserByIdAsync(userId, null);
        }
        
        public void GetUserByIdAsync(long userId, object userState) {
            if ((this.onBeginGetUserByIdDelegate == null)) {
                this.onBeginGetUserByIdDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetUserById);
            }
            if ((this.onEndGetUserByIdDelegate == null)) {
                this.onEndGetUserByIdDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetUserById);
            }
            if ((this.onGetUserByIdCompletedDelegate == null)) {
                this.onGetUserByIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserByIdCompleted);
            }
            // Packs userId into slot 0.
            base.InvokeAsync(this.onBeginGetUserByIdDelegate, new object[] {
                        userId}, this.onEndGetUserByIdDelegate, this.onGetUserByIdCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetUserPasswordHint(string userName, System.AsyncCallback callback, object asyncState) {
            // Sends userName and returns the handle for EndGetUserPasswordHint; the eventual reply
            // is a plain string.
            return base.Channel.BeginGetUserPasswordHint(userName, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        string ManagementServer.ManagementService.IManagementService.EndGetUserPasswordHint(System.IAsyncResult result) {
            return base.Channel.EndGetUserPasswordHint(result);
        }
        
        private System.IAsyncResult OnBeginGetUserPasswordHint(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // A null slot yields a null string here instead of an exception.
            string userName = ((string)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetUserPasswordHint(userName, callback, asyncState);
        }
        
        private object[] OnEndGetUserPasswordHint(System.IAsyncResult result) {
            // The string reply is boxed into the one-element output array; a null reply becomes a
            // null element, not an empty array.
            string retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetUserPasswordHint(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetUserPasswordHintCompleted with the string result or the error.
        /// </summary>
        private void OnGetUserPasswordHintCompleted(object state) {
            if ((this.GetUserPasswordHintCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUserPasswordHintCompleted(this, new GetUserPasswordHintCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetUserPasswordHintAsync(string userName) {
            this.GetUserPasswordHintAsync(userName, null);
        }
        
        public void GetUserPasswordHintAsync(string userName, object userState) {
            if ((this.onBeginGetUserPasswordHintDelegate == null)) {
                this.onBeginGetUserPasswordHintDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetUserPasswordHint);
            }
            if ((this.onEndGetUserPasswordHintDelegate == null)) {
                this.onEndGetUserPasswordHintDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetUserPasswordHint);
            }
            if ((this.onGetUserPasswordHintCompletedDelegate == null)) {
                this.onGetUserPasswordHintCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserPasswordHintCompleted);
            }
            // Packs userName into slot 0.
            base.InvokeAsync(this.onBeginGetUserPasswordHintDelegate, new object[] {
                        userName}, this.onEndGetUserPasswordHintDelegate, this.onGetUserPasswordHintCompletedDelegate, userState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetHypervisors(System.Guid agentId, System.AsyncCallback callback, object asyncState) {
            // Forwards agentId to the channel; the reply is a sequence of Hypervisor items.
            return base.Channel.BeginGetHypervisors(agentId, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.Hypervisor> ManagementServer.ManagementService.IManagementService.EndGetHypervisors(System.IAsyncResult result) {
            return base.Channel.EndGetHypervisors(result);
        }
        
        private System.IAsyncResult OnBeginGetHypervisors(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Unboxes slot 0 as the Guid that GetHypervisorsAsync stores there.
            System.Guid agentId = ((System.Guid)(inValues[0]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetHypervisors(agentId, callback, asyncState);
        }
        
        private object[] OnEndGetHypervisors(System.IAsyncResult result) {
            // Wraps the Hypervisor sequence as the single output element.
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.Hypervisor> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetHypervisors(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetHypervisorsCompleted if a handler is attached.
        /// </summary>
        private void OnGetHypervisorsCompleted(object state) {
            if ((this.GetHypervisorsCompleted != null)) {
                System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetHypervisorsCompleted(this, new GetHypervisorsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetHypervisorsAsync(System.Guid agentId) {
            this.GetHypervisorsAsync(agentId, null);
        }
        
        public void GetHypervisorsAsync(System.Guid agentId, object userState) {
            if ((this.onBeginGetHypervisorsDelegate == null)) {
                this.onBeginGetHypervisorsDelegate = new System.ServiceModel.ClientBase<IManagementService>.BeginOperationDelegate(this.OnBeginGetHypervisors);
            }
            if ((this.onEndGetHypervisorsDelegate == null)) {
                this.onEndGetHypervisorsDelegate = new System.ServiceModel.ClientBase<IManagementService>.EndOperationDelegate(this.OnEndGetHypervisors);
            }
            if ((this.onGetHypervisorsCompletedDelegate == null)) {
                this.onGetHypervisorsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHypervisorsCompleted);
            }
            // Packs agentId into slot 0.
            base.InvokeAsync(this.onBeginGetHypervisorsDelegate, new object[] {
                        agentId}, this.onEndGetHypervisorsDelegate, this.onGetHypervisorsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the two Guids, the parent object and the type selector to the channel in the
        /// same order as the parameters.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetVirtualObjects(System.Guid agentId, System.Guid hypervisorId, VirtualObject parent, VirtualObjectTypes virtualObjectTypes, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVirtualObjects(agentId, hypervisorId, parent, virtualObjectTypes, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the request started by BeginGetVirtualObjects with its IAsyncResult and
        /// returns the VirtualObject sequence. Faults surface here as exceptions.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.VirtualObject> ManagementServer.ManagementService.IManagementService.EndGetVirtualObjects(System.IAsyncResult result) {
            return base.Channel.EndGetVirtualObjects(result);
        }
    }
}
