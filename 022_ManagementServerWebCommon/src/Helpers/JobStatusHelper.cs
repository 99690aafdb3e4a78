using ManagementServer.Service.BLL;

namespace ManagementServer.Web.Common.Helpers
{
    public class JobStatusHelper
    {
        /// <summary>
        /// Running is shown as "Started". Values not listed here give "Unknown".
        /// </summary>
        public static string GetJobStatusText(int jobStatus)
        {
            switch (jobStatus)
            {
                case (int)JobStatus.Running: return "Started";
                case (int)JobStatus.Completed: return "Completed";
                case (int)JobStatus.Failed: return "Failed";
                case (int)JobStatus.Stopped: return "Stopped";
                case (int)JobStatus.CompletedWithWarnings: return "Completed with warning(s)";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Used for log text. Takes the raw byte stored for the state, and unlisted values give
        /// "Unknown".
        /// </summary>
        internal static string GetJobStateTextForLogs(byte jobState)
        {
            switch (jobState)
            {
                case (byte)JobState.None: return "None";
                case (byte)JobState.Running: return "Running";
                case (byte)JobState.Paused: return "Paused";
                case (byte)JobState.StopPending: return "Stop Pending";
                case (byte)JobState.Completed: return "Completed";
                case (byte)JobState.Preparing: return "Preparing";
                default: return "Unknown";
            }
        }
    }
}
