/*
 * Wraps the WCF duplex channel for IManagementService in the event-based asynchronous pattern,
 * covering backup job listing, active restore jobs, job add, get, update and delete, running jobs,
 * starting backup jobs, client backup policies, license activation and agent devices. Each
 * operation is built from the same parts: explicit Begin/End interface members that forward to
 * base.Channel, a private OnBegin adapter that unpacks a positional object array, a private OnEnd
 * adapter that packs the End result back into an array, and an OnCompleted handler that raises a
 * typed event. The public Async methods create and cache these delegates in instance fields, then
 * hand them with the boxed arguments and an optional userState to ClientBase.InvokeAsync. Control
 * runs Async, InvokeAsync, OnBegin, then the channel, and on completion OnEnd, OnCompleted and the
 * Completed event. The argument order in each Async array must match the indices its OnBegin
 * adapter reads.
 */
namespace ManagementServer.ManagementService {
    using ManagementServer;
    using System;
    
    
    public partial class ManagementServiceClient : System.ServiceModel.DuplexClientBase<ManagementServer.ManagementService.IManagementService>, ManagementServer.ManagementService.IManagementService, IManagementServiceClient {
        /// <summary>
        /// Serves as the EndOperationDelegate for GetBackupJobs2. InvokeAsync calls it when the
        /// channel call completes. It ends the call and returns the job sequence as element 0 of a
        /// one-slot array, and GetBackupJobs2CompletedEventArgs receives that array as Results. If
        /// the End call throws, no array comes back, and ClientBase reports the exception as Error
        /// instead.
        /// </summary>
        private object[] OnEndGetBackupJobs2(System.IAsyncResult result) {
            // Calling through the interface cast reaches the End member even though it is
            // implemented explicitly, as every other Begin/End member in this class is.
            System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.BackupJob> retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetBackupJobs2(result);
            // The array length of one must stay in step with the completed-args class, which reads
            // the value back from Results by position.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts once the operation is finished.
        /// The state argument carries ClientBase's InvokeAsyncCompletedEventArgs, holding OnEnd's
        /// array, any error, the cancel flag and the caller's userState.
        /// </summary>
        private void OnGetBackupJobs2Completed(object state) {
            // With no subscriber, the result and any error are dropped without notice. Nothing is
            // thrown to the caller of GetBackupJobs2Async.
            if ((this.GetBackupJobs2Completed != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState pass through unchanged, so a handler can match
                // overlapping calls by the userState it supplied.
                this.GetBackupJobs2Completed(this, new GetBackupJobs2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null userState. Two concurrent calls made this way
        /// cannot be told apart by UserState in the handler.
        /// </summary>
        public void GetBackupJobs2Async(System.Guid agentId, bool includeUnmanagedJobsIfOnline) {
            this.GetBackupJobs2Async(agentId, includeUnmanagedJobsIfOnline, null);
        }

        /// <summary>
        /// Starts the asynchronous call and returns at once. The outcome arrives only through the
        /// GetBackupJobs2Completed event.
        /// </summary>
        public void GetBackupJobs2Async(System.Guid agentId, bool includeUnmanagedJobsIfOnline, object userState) {
            // Each of the three delegates is created on the first call and kept in its field, so
            // later calls reuse the same instances instead of allocating new ones.
            if ((this.onBeginGetBackupJobs2Delegate == null)) {
                this.onBeginGetBackupJobs2Delegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetBackupJobs2);
            }
            if ((this.onEndGetBackupJobs2Delegate == null)) {
                this.onEndGetBackupJobs2Delegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetBackupJobs2);
            }
            if ((this.onGetBackupJobs2CompletedDelegate == null)) {
                this.onGetBackupJobs2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetBackupJobs2Completed);
            }
            // Boxes agentId at index 0 and includeUnmanagedJobsIfOnline at index 1. InvokeAsync
            // then calls the begin delegate, later the end delegate, and finally posts the
            // completion callback with userState attached.
            base.InvokeAsync(this.onBeginGetBackupJobs2Delegate, new object[] {
                        agentId,
                        includeUnmanagedJobsIfOnline}, this.onEndGetBackupJobs2Delegate, this.onGetBackupJobs2CompletedDelegate, userState);
        }
        
        /// <summary>
        /// The EditorBrowsable Advanced attribute hides this member from ordinary IntelliSense
        /// lists. It forwards straight to the channel, passing callback and asyncState through
        /// untouched so the channel can signal completion back to ClientBase.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetActiveRestoreJob(System.Guid agentId, System.AsyncCallback callback, object asyncState) {
            // base.Channel is the proxy's transport channel; this member adds no checks or
            // conversion of its own.
            return base.Channel.BeginGetActiveRestoreJob(agentId, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginGetActiveRestoreJob. It yields the
        /// RestoreJob from the channel, and a service fault or communication failure surfaces here
        /// as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.RestoreJob ManagementServer.ManagementService.IManagementService.EndGetActiveRestoreJob(System.IAsyncResult result) {
            return base.Channel.EndGetActiveRestoreJob(result);
        }
        
        /// <summary>
        /// Matches BeginOperationDelegate: InvokeAsync passes in the argument array built by
        /// GetActiveRestoreJobAsync, together with its own callback and state.
        /// </summary>
        private System.IAsyncResult OnBeginGetActiveRestoreJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // This runs before the Begin call, so any exception it raises stops the request before
            // anything is sent on the channel.
            this.VerifyCallbackEvents();
            // Unboxing to Guid throws InvalidCastException if index 0 holds any other type, so
            // this index must match the array built in GetActiveRestoreJobAsync.
            System.Guid agentId = ((System.Guid)(inValues[0]));
            // The callback and asyncState come from ClientBase, not from the user. Passing them on
            // unchanged is what lets InvokeAsync later call OnEndGetActiveRestoreJob.
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetActiveRestoreJob(agentId, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call and wraps the RestoreJob in a one-element array.
        /// GetActiveRestoreJobCompletedEventArgs reads it from Results.
        /// </summary>
        private object[] OnEndGetActiveRestoreJob(System.IAsyncResult result) {
            ManagementServer.ManagementService.RestoreJob retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetActiveRestoreJob(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetActiveRestoreJobCompleted in the context where InvokeAsync posts its callback.
        /// If there are no handlers, the outcome is discarded.
        /// </summary>
        private void OnGetActiveRestoreJobCompleted(object state) {
            if ((this.GetActiveRestoreJobCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // Builds the typed args from the ClientBase args. The RestoreJob travels inside
                // e.Results rather than as a separate argument.
                this.GetActiveRestoreJobCompleted(this, new GetActiveRestoreJobCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the two-argument overload, with userState fixed to null.
        /// </summary>
        public void GetActiveRestoreJobAsync(System.Guid agentId) {
            this.GetActiveRestoreJobAsync(agentId, null);
        }
        
        /// <summary>
        /// Follows the same pattern as GetBackupJobs2Async: create the three delegates once, then
        /// queue the call through InvokeAsync and return at once.
        /// </summary>
        public void GetActiveRestoreJobAsync(System.Guid agentId, object userState) {
            if ((this.onBeginGetActiveRestoreJobDelegate == null)) {
                this.onBeginGetActiveRestoreJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetActiveRestoreJob);
            }
            if ((this.onEndGetActiveRestoreJobDelegate == null)) {
                this.onEndGetActiveRestoreJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetActiveRestoreJob);
            }
            if ((this.onGetActiveRestoreJobCompletedDelegate == null)) {
                this.onGetActiveRestoreJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetActiveRestoreJobCompleted);
            }
            // Here the array has one element, agentId at index 0, which OnBeginGetActiveRestoreJob
            // reads back.
            base.InvokeAsync(this.onBeginGetActiveRestoreJobDelegate, new object[] {
                        agentId}, this.onEndGetActiveRestoreJobDelegate, this.onGetActiveRestoreJobCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the agent identifier and the Job object to the channel. The object is handed on
        /// as-is, and the channel serializes it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginAddJob(System.Guid agentId, ManagementServer.ManagementService.Job job, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddJob(agentId, job, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the long produced by the service for this call. Callers of AddJobAsync see it
        /// through AddJobCompleted.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        long ManagementServer.ManagementService.IManagementService.EndAddJob(System.IAsyncResult result) {
            return base.Channel.EndAddJob(result);
        }
        
        /// <summary>
        /// Unpacks the two positional arguments built by AddJobAsync, then starts the channel call
        /// through the explicit interface member.
        /// </summary>
        private System.IAsyncResult OnBeginAddJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentId = ((System.Guid)(inValues[0]));
            // A null entry casts to a null Job without error, so a null job reaches the channel
            // unchanged.
            ManagementServer.ManagementService.Job job = ((ManagementServer.ManagementService.Job)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginAddJob(agentId, job, callback, asyncState);
        }
        
        /// <summary>
        /// The long result is boxed into a one-element array. For example, a return of 7 becomes
        /// Results[0] holding a boxed 7, and AddJobCompletedEventArgs unboxes it.
        /// </summary>
        private object[] OnEndAddJob(System.IAsyncResult result) {
            long retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndAddJob(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts ClientBase's completion args into AddJobCompletedEventArgs, which carries the
        /// long result alongside any error.
        /// </summary>
        private void OnAddJobCompleted(object state) {
            if ((this.AddJobCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.AddJobCompleted(this, new AddJobCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState.
        /// </summary>
        public void AddJobAsync(System.Guid agentId, ManagementServer.ManagementService.Job job) {
            this.AddJobAsync(agentId, job, null);
        }
        
        /// <summary>
        /// The job object is placed in the array by reference, so it is not serialized when the
        /// call is queued. Changes made to it before the channel sends it may therefore be
        /// included; keep it unchanged until AddJobCompleted fires.
        /// </summary>
        public void AddJobAsync(System.Guid agentId, ManagementServer.ManagementService.Job job, object userState) {
            if ((this.onBeginAddJobDelegate == null)) {
                this.onBeginAddJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginAddJob);
            }
            if ((this.onEndAddJobDelegate == null)) {
                this.onEndAddJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndAddJob);
            }
            if ((this.onAddJobCompletedDelegate == null)) {
                this.onAddJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddJobCompleted);
            }
            // agentId goes at index 0 and job at index 1, matching the two casts in OnBeginAddJob.
            base.InvokeAsync(this.onBeginAddJobDelegate, new object[] {
                        agentId,
                        job}, this.onEndAddJobDelegate, this.onAddJobCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards agentId and jobId to the channel for the GetJob request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetJob(System.Guid agentId, long jobId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetJob(agentId, jobId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the Job produced by the channel for the matching BeginGetJob call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.Job ManagementServer.ManagementService.IManagementService.EndGetJob(System.IAsyncResult result) {
            return base.Channel.EndGetJob(result);
        }
        
        /// <summary>
        /// Reads the Guid and the long back from the array built by GetJobAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentId = ((System.Guid)(inValues[0]));
            // Unboxing needs exactly a boxed long. The array is built from a long parameter, so a
            // jobId of 42 is boxed as a long 42 and unboxes back to 42. A boxed int placed here
            // would throw InvalidCastException.
            long jobId = ((long)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetJob(agentId, jobId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the Job in a one-slot array, which becomes Results for GetJobCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetJob(System.IAsyncResult result) {
            ManagementServer.ManagementService.Job retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetJob(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Handlers see the Job through GetJobCompletedEventArgs. A failed call reaches them
        /// through Error.
        /// </summary>
        private void OnGetJobCompleted(object state) {
            if ((this.GetJobCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetJobCompleted(this, new GetJobCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState to the three-argument overload.
        /// </summary>
        public void GetJobAsync(System.Guid agentId, long jobId) {
            this.GetJobAsync(agentId, jobId, null);
        }
        
        /// <summary>
        /// Starts the GetJob call asynchronously using the cached delegates. The result arrives
        /// through GetJobCompleted.
        /// </summary>
        public void GetJobAsync(System.Guid agentId, long jobId, object userState) {
            if ((this.onBeginGetJobDelegate == null)) {
                this.onBeginGetJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetJob);
            }
            if ((this.onEndGetJobDelegate == null)) {
                this.onEndGetJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetJob);
            }
            if ((this.onGetJobCompletedDelegate == null)) {
                this.onGetJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetJobCompleted);
            }
            // agentId at index 0 and jobId at index 1, the same layout as GetRunningJob and
            // DeleteJob.
            base.InvokeAsync(this.onBeginGetJobDelegate, new object[] {
                        agentId,
                        jobId}, this.onEndGetJobDelegate, this.onGetJobCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the GetRunningJob request for the given agent and job to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginGetRunningJob(System.Guid agentId, long jobId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRunningJob(agentId, jobId, callback, asyncState);
        }
        
        /// <summary>
        /// Yields the RunningJob from the channel, or throws when the service call failed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.RunningJob ManagementServer.ManagementService.IManagementService.EndGetRunningJob(System.IAsyncResult result) {
            return base.Channel.EndGetRunningJob(result);
        }
        
        /// <summary>
        /// Unpacks agentId and jobId by position, then begins the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginGetRunningJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentId = ((System.Guid)(inValues[0]));
            long jobId = ((long)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginGetRunningJob(agentId, jobId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the RunningJob for GetRunningJobCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetRunningJob(System.IAsyncResult result) {
            ManagementServer.ManagementService.RunningJob retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndGetRunningJob(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted back by InvokeAsync when the call completes, and raises GetRunningJobCompleted if
        /// anything is subscribed.
        /// </summary>
        private void OnGetRunningJobCompleted(object state) {
            if ((this.GetRunningJobCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRunningJobCompleted(this, new GetRunningJobCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same call with a null userState.
        /// </summary>
        public void GetRunningJobAsync(System.Guid agentId, long jobId) {
            this.GetRunningJobAsync(agentId, jobId, null);
        }
        
        /// <summary>
        /// Builds the delegates on first use and then queues the call. Repeated calls share the
        /// cached delegates.
        /// </summary>
        public void GetRunningJobAsync(System.Guid agentId, long jobId, object userState) {
            if ((this.onBeginGetRunningJobDelegate == null)) {
                this.onBeginGetRunningJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginGetRunningJob);
            }
            if ((this.onEndGetRunningJobDelegate == null)) {
                this.onEndGetRunningJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndGetRunningJob);
            }
            if ((this.onGetRunningJobCompletedDelegate == null)) {
                this.onGetRunningJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRunningJobCompleted);
            }
            base.InvokeAsync(this.onBeginGetRunningJobDelegate, new object[] {
                        agentId,
                        jobId}, this.onEndGetRunningJobDelegate, this.onGetRunningJobCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the UpdateJob request. The job object is passed through as-is.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginUpdateJob(System.Guid agentId, ManagementServer.ManagementService.Job job, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateJob(agentId, job, callback, asyncState);
        }
        
        /// <summary>
        /// Returns nothing, but it still has to be called: ending the operation is how a fault from
        /// the service shows up.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ManagementServer.ManagementService.IManagementService.EndUpdateJob(System.IAsyncResult result) {
            base.Channel.EndUpdateJob(result);
        }
        
        /// <summary>
        /// Reads agentId from index 0 and the Job from index 1, the same layout as AddJob.
        /// </summary>
        private System.IAsyncResult OnBeginUpdateJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentId = ((System.Guid)(inValues[0]));
            ManagementServer.ManagementService.Job job = ((ManagementServer.ManagementService.Job)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginUpdateJob(agentId, job, callback, asyncState);
        }
        
        /// <summary>
        /// The End adapter for a void operation returns null instead of an array, because there is
        /// no value to place in Results.
        /// </summary>
        private object[] OnEndUpdateJob(System.IAsyncResult result) {
            ((ManagementServer.ManagementService.IManagementService)(this)).EndUpdateJob(result);
            return null;
        }
        
        /// <summary>
        /// Void operations raise their event with plain AsyncCompletedEventArgs, so handlers get
        /// only Error, Cancelled and UserState.
        /// </summary>
        private void OnUpdateJobCompleted(object state) {
            if ((this.UpdateJobCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                // No Results are passed along: a handler detects success only by Error being null
                // and Cancelled being false.
                this.UpdateJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState.
        /// </summary>
        public void UpdateJobAsync(System.Guid agentId, ManagementServer.ManagementService.Job job) {
            this.UpdateJobAsync(agentId, job, null);
        }
        
        /// <summary>
        /// Queues UpdateJob through InvokeAsync. Completion is reported only through
        /// UpdateJobCompleted.
        /// </summary>
        public void UpdateJobAsync(System.Guid agentId, ManagementServer.ManagementService.Job job, object userState) {
            if ((this.onBeginUpdateJobDelegate == null)) {
                this.onBeginUpdateJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginUpdateJob);
            }
            if ((this.onEndUpdateJobDelegate == null)) {
                this.onEndUpdateJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndUpdateJob);
            }
            if ((this.onUpdateJobCompletedDelegate == null)) {
                this.onUpdateJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateJobCompleted);
            }
            // The array layout here must match the two casts in OnBeginUpdateJob.
            base.InvokeAsync(this.onBeginUpdateJobDelegate, new object[] {
                        agentId,
                        job}, this.onEndUpdateJobDelegate, this.onUpdateJobCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the DeleteJob request for the given agent and job.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginDeleteJob(System.Guid agentId, long jobId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteJob(agentId, jobId, callback, asyncState);
        }
        
        /// <summary>
        /// A void End member: it completes the call and rethrows any failure, which then reaches
        /// DeleteJobCompleted as Error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ManagementServer.ManagementService.IManagementService.EndDeleteJob(System.IAsyncResult result) {
            base.Channel.EndDeleteJob(result);
        }
        
        /// <summary>
        /// Unpacks agentId and jobId, then begins the delete on the channel.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentId = ((System.Guid)(inValues[0]));
            long jobId = ((long)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginDeleteJob(agentId, jobId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because a delete produces no value.
        /// </summary>
        private object[] OnEndDeleteJob(System.IAsyncResult result) {
            ((ManagementServer.ManagementService.IManagementService)(this)).EndDeleteJob(result);
            return null;
        }
        
        /// <summary>
        /// Raises DeleteJobCompleted with only the error, cancel flag and userState.
        /// </summary>
        private void OnDeleteJobCompleted(object state) {
            if ((this.DeleteJobCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void DeleteJobAsync(System.Guid agentId, long jobId) {
            this.DeleteJobAsync(agentId, jobId, null);
        }
        
        /// <summary>
        /// Starts the delete asynchronously. The outcome is known only once DeleteJobCompleted
        /// fires.
        /// </summary>
        public void DeleteJobAsync(System.Guid agentId, long jobId, object userState) {
            if ((this.onBeginDeleteJobDelegate == null)) {
                this.onBeginDeleteJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginDeleteJob);
            }
            if ((this.onEndDeleteJobDelegate == null)) {
                this.onEndDeleteJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndDeleteJob);
            }
            if ((this.onDeleteJobCompletedDelegate == null)) {
                this.onDeleteJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteJobCompleted);
            }
            // jobId is boxed as a long at index 1 for OnBeginDeleteJob.
            base.InvokeAsync(this.onBeginDeleteJobDelegate, new object[] {
                        agentId,
                        jobId}, this.onEndDeleteJobDelegate, this.onDeleteJobCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the StartBackupJob request. Here the second parameter is named backupJobId, but
        /// the type is still long.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginStartBackupJob(System.Guid agentId, long backupJobId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartBackupJob(agentId, backupJobId, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the request and surfaces any failure. The operation returns no value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ManagementServer.ManagementService.IManagementService.EndStartBackupJob(System.IAsyncResult result) {
            base.Channel.EndStartBackupJob(result);
        }
        
        /// <summary>
        /// Reads backupJobId from index 1 as a long, matching the array built in
        /// StartBackupJobAsync.
        /// </summary>
        private System.IAsyncResult OnBeginStartBackupJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentId = ((System.Guid)(inValues[0]));
            long backupJobId = ((long)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginStartBackupJob(agentId, backupJobId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null since StartBackupJob returns nothing.
        /// </summary>
        private object[] OnEndStartBackupJob(System.IAsyncResult result) {
            ((ManagementServer.ManagementService.IManagementService)(this)).EndStartBackupJob(result);
            return null;
        }
        
        /// <summary>
        /// Reports completion with plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnStartBackupJobCompleted(object state) {
            if ((this.StartBackupJobCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.StartBackupJobCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void StartBackupJobAsync(System.Guid agentId, long backupJobId) {
            this.StartBackupJobAsync(agentId, backupJobId, null);
        }
        
        /// <summary>
        /// Caches the delegates and then queues StartBackupJob through InvokeAsync.
        /// </summary>
        public void StartBackupJobAsync(System.Guid agentId, long backupJobId, object userState) {
            if ((this.onBeginStartBackupJobDelegate == null)) {
                this.onBeginStartBackupJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginStartBackupJob);
            }
            if ((this.onEndStartBackupJobDelegate == null)) {
                this.onEndStartBackupJobDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndStartBackupJob);
            }
            if ((this.onStartBackupJobCompletedDelegate == null)) {
                this.onStartBackupJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartBackupJobCompleted);
            }
            base.InvokeAsync(this.onBeginStartBackupJobDelegate, new object[] {
                        agentId,
                        backupJobId}, this.onEndStartBackupJobDelegate, this.onStartBackupJobCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the agent Guid and the policy name string to the channel. Here the first
        /// parameter is named agentGuid instead of agentId.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginActivateClientBackupPolicy(System.Guid agentGuid, string backupPolicyName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginActivateClientBackupPolicy(agentGuid, backupPolicyName, callback, asyncState);
        }
        
        /// <summary>
        /// Completes ActivateClientBackupPolicy and rethrows any failure from the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ManagementServer.ManagementService.IManagementService.EndActivateClientBackupPolicy(System.IAsyncResult result) {
            base.Channel.EndActivateClientBackupPolicy(result);
        }
        
        /// <summary>
        /// Unpacks agentGuid and backupPolicyName by position before beginning the call.
        /// </summary>
        private System.IAsyncResult OnBeginActivateClientBackupPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            // A null entry casts to a null string without error, so a null policy name is passed
            // on unchanged.
            string backupPolicyName = ((string)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginActivateClientBackupPolicy(agentGuid, backupPolicyName, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null, because the operation has no result value.
        /// </summary>
        private object[] OnEndActivateClientBackupPolicy(System.IAsyncResult result) {
            ((ManagementServer.ManagementService.IManagementService)(this)).EndActivateClientBackupPolicy(result);
            return null;
        }
        
        /// <summary>
        /// Raises ActivateClientBackupPolicyCompleted with no result payload.
        /// </summary>
        private void OnActivateClientBackupPolicyCompleted(object state) {
            if ((this.ActivateClientBackupPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.ActivateClientBackupPolicyCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void ActivateClientBackupPolicyAsync(System.Guid agentGuid, string backupPolicyName) {
            this.ActivateClientBackupPolicyAsync(agentGuid, backupPolicyName, null);
        }
        
        /// <summary>
        /// Queues the policy activation through InvokeAsync using the cached delegates.
        /// </summary>
        public void ActivateClientBackupPolicyAsync(System.Guid agentGuid, string backupPolicyName, object userState) {
            if ((this.onBeginActivateClientBackupPolicyDelegate == null)) {
                this.onBeginActivateClientBackupPolicyDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginActivateClientBackupPolicy);
            }
            if ((this.onEndActivateClientBackupPolicyDelegate == null)) {
                this.onEndActivateClientBackupPolicyDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndActivateClientBackupPolicy);
            }
            if ((this.onActivateClientBackupPolicyCompletedDelegate == null)) {
                this.onActivateClientBackupPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnActivateClientBackupPolicyCompleted);
            }
            // agentGuid goes at index 0 and backupPolicyName at index 1.
            base.InvokeAsync(this.onBeginActivateClientBackupPolicyDelegate, new object[] {
                        agentGuid,
                        backupPolicyName}, this.onEndActivateClientBackupPolicyDelegate, this.onActivateClientBackupPolicyCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards all seven license arguments to the channel in declaration order, followed by
        /// callback and asyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginActivateLicense(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginActivateLicense(name, companyName, emailAddress, licenseKey, serialNumber, isOfflineActivationKey, offlineActivationKey, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ManagementServerLicenseActivation object produced by the channel for this
        /// activation.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.ManagementServerLicenseActivation ManagementServer.ManagementService.IManagementService.EndActivateLicense(System.IAsyncResult result) {
            return base.Channel.EndActivateLicense(result);
        }
        
        /// <summary>
        /// Unpacks seven positional arguments. Indices 0 to 6 follow the declaration order of
        /// ActivateLicenseAsync.
        /// </summary>
        private System.IAsyncResult OnBeginActivateLicense(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            // Indices 0 to 3 are all strings, so a swapped order in the Async array would not
            // throw; the wrong values would simply be sent.
            string name = ((string)(inValues[0]));
            string companyName = ((string)(inValues[1]));
            string emailAddress = ((string)(inValues[2]));
            string licenseKey = ((string)(inValues[3]));
            // Unboxing a null entry to Nullable<int> gives a null serialNumber instead of
            // throwing, so an absent serial number survives the trip through the object array.
            System.Nullable<int> serialNumber = ((System.Nullable<int>)(inValues[4]));
            // Unboxing null to bool would throw, but this entry is always filled from the bool
            // parameter of ActivateLicenseAsync.
            bool isOfflineActivationKey = ((bool)(inValues[5]));
            string offlineActivationKey = ((string)(inValues[6]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginActivateLicense(name, companyName, emailAddress, licenseKey, serialNumber, isOfflineActivationKey, offlineActivationKey, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the activation object for ActivateLicenseCompletedEventArgs.
        /// </summary>
        private object[] OnEndActivateLicense(System.IAsyncResult result) {
            ManagementServer.ManagementService.ManagementServerLicenseActivation retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndActivateLicense(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ActivateLicenseCompleted with the activation result, or with the error if the
        /// call failed.
        /// </summary>
        private void OnActivateLicenseCompleted(object state) {
            if ((this.ActivateLicenseCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.ActivateLicenseCompleted(this, new ActivateLicenseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState with the same seven arguments.
        /// </summary>
        public void ActivateLicenseAsync(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey) {
            this.ActivateLicenseAsync(name, companyName, emailAddress, licenseKey, serialNumber, isOfflineActivationKey, offlineActivationKey, null);
        }
        
        /// <summary>
        /// Caches the three delegates, then boxes the seven arguments and queues the activation.
        /// </summary>
        public void ActivateLicenseAsync(string name, string companyName, string emailAddress, string licenseKey, System.Nullable<int> serialNumber, bool isOfflineActivationKey, string offlineActivationKey, object userState) {
            if ((this.onBeginActivateLicenseDelegate == null)) {
                this.onBeginActivateLicenseDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.BeginOperationDelegate(this.OnBeginActivateLicense);
            }
            if ((this.onEndActivateLicenseDelegate == null)) {
                this.onEndActivateLicenseDelegate = new System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.EndOperationDelegate(this.OnEndActivateLicense);
            }
            if ((this.onActivateLicenseCompletedDelegate == null)) {
                this.onActivateLicenseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnActivateLicenseCompleted);
            }
            // The order is name, companyName, emailAddress, licenseKey, serialNumber,
            // isOfflineActivationKey, offlineActivationKey, which is the sequence of indices 0 to
            // 6 in OnBeginActivateLicense. Changing one side without the other misassigns values.
            base.InvokeAsync(this.onBeginActivateLicenseDelegate, new object[] {
                        name,
                        companyName,
                        emailAddress,
                        licenseKey,
                        serialNumber,
                        isOfflineActivationKey,
                        offlineActivationKey}, this.onEndActivateLicenseDelegate, this.onActivateLicenseCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the agent Guid and the new AgentDevice object to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ManagementServer.ManagementService.IManagementService.BeginAddAgentDevice(System.Guid agentGuid, ManagementServer.ManagementService.AgentDevice newAgentDevice, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddAgentDevice(agentGuid, newAgentDevice, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the AgentDevice the channel yields for this call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManagementServer.ManagementService.AgentDevice ManagementServer.ManagementService.IManagementService.EndAddAgentDevice(System.IAsyncResult result) {
            return base.Channel.EndAddAgentDevice(result);
        }
        
        /// <summary>
        /// Reads agentGuid from index 0 and newAgentDevice from index 1 before beginning the call.
        /// </summary>
        private System.IAsyncResult OnBeginAddAgentDevice(object[] inValues, System.AsyncCallback callback, object asyncState) {
            this.VerifyCallbackEvents();
            System.Guid agentGuid = ((System.Guid)(inValues[0]));
            ManagementServer.ManagementService.AgentDevice newAgentDevice = ((ManagementServer.ManagementService.AgentDevice)(inValues[1]));
            return ((ManagementServer.ManagementService.IManagementService)(this)).BeginAddAgentDevice(agentGuid, newAgentDevice, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned AgentDevice in a one-element array for
        /// AddAgentDeviceCompletedEventArgs.
        /// </summary>
        private object[] OnEndAddAgentDevice(System.IAsyncResult result) {
            ManagementServer.ManagementService.AgentDevice retVal = ((ManagementServer.ManagementService.IManagementService)(this)).EndAddAgentDevice(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises AddAgentDeviceCompleted with the returned device inside Results, or with the
        /// error.
        /// </summary>
        private void OnAddAgentDeviceCompleted(object state) {
            if ((this.AddAgentDeviceCompleted != null)) {
                System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ManagementServer.ManagementService.IManagementService>.InvokeAsyncCompletedEventArgs)(state));
                this.AddAgentDeviceCompleted(this, new AddAgentDeviceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards to the three-argument overload with a null userState.
        /// </summary>
        public void AddAgentDeviceAsync(System.Guid agentGuid, ManagementServer.ManagementService.AgentDevice newAgentDevice) {
            this.AddAgentDeviceAsync(agentGuid, newAgentDevice, null);
        }
    }
}
