/*
 * Maps numeric job status and job state codes to display text, returning "Unknown" for any value
 * that matches no case. Statuses are JobStatus enum members cast to int; the alias pins JobStatus
 * to the Common namespace's type.
 */
using ManagementServer.Service.BLL.Jobs;
using JobStatus = ManagementServer.Common.JobStatus;

namespace ManagementServer.Web.Common.Helpers
{
    public class JobStatusHelper
    {
        /// <summary>
        /// Takes a raw int, so any value outside the five listed members falls to "Unknown".
        /// </summary>
        public static string GetJobStatusText(int jobStatus)
        {
            switch (jobStatus)
            {
                case (int)JobStatus.Started: return "Started";
                case (int)JobStatus.Completed: return "Completed";
                case (int)JobStatus.Failed: return "Failed";
                case (int)JobStatus.Stopped: return "Stopped";
                case (int)JobStatus.CompletedWithWarning: return "Completed with warning(s)";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Visible only within this assembly; the case labels need State's members to be
        /// byte-compatible compile-time constants.
        /// </summary>
        internal static string GetJobStateTextForLogs(byte jobState)
        {
            switch (jobState)
            {
                case State.None: return "None";
                case State.Running: return "Running";
                case State.Paused: return "Paused";
                case State.StopPending: return "Stop Pending";
                case State.Completed: return "Completed";
                case State.Preparing: return "Preparing";
                default: return "Unknown";
            }
        }
    }
}
