/*
 * Plain data holders for the job screens: JobHistoryViewModel describes one past run of a job on
 * an agent, and JobViewModel describes a configured job, with flags for which actions are allowed
 * and a button label chosen from the current user's permissions.
 */
using ManagementServer.Client.Common.Helpers;

namespace ManagementServer.ViewModel
{
    public class JobHistoryViewModel
    {
        public long JobId { get; set; }
        public long AgentId { get; set; }
        public string AgentGroupName { get; set; }
        public string AgentFriendlyName { get; set; }
        public System.DateTime StartDateTime { get; set; }
        /// <summary>
        /// Nullable, so a run can be held without an end time.
        /// </summary>
        public System.DateTime? EndDateTime { get; set; }
        public string Status { get; set; }
        public bool HasLog { get; set; }
        public bool CanViewLog { get; set; }
        public bool CanDeleteLog { get; set; }
        public string Type { get; set; }
        public string BackupClientVersionNumber { get; set; }
    }


    public class JobViewModel
    {
        public JobViewModel()
        {
            // This runs once per instance. The label is "Edit" when the user's permissions contain
            // "EditBackupJobs" and "View" otherwise. A later change to permissions does not update
            // an instance that already exists.
            ViewEditButtonContent = AuthenticationService.User.Permissions.Contains(
                "EditBackupJobs") ? "Edit" : "View";
        }

        public long? JobId { get; set; }
        public long? RunningJobId { get; set; }
        public long? PolicyId { get; set; }
        public string JobName { get; set; }
        public string PolicyDescription { get; set; }
        public bool CanStart { get; set; }
        public bool CanStop { get; set; }
        public bool CanRemove { get; set; }
        public bool CanDelete { get; set; }
        public bool CanSyncClientPolicy { get; set; }
        public string ViewEditButtonContent { get; set; }
        public string OwnerName { get; set; }
        public string JobType { get; set; }
    }
}
