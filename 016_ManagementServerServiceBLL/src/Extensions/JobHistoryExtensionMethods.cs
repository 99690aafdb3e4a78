/*
 * Classifies a job history row as a backup job when its JobType is 0, 2, 4, 5 or 6.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Extensions
{
    public static class JobHistoryExtensionMethods
    {
        public static bool IsBackupJob(this job_history jobHistory)
        {
            return jobHistory.JobType == 0
                || jobHistory.JobType == 2
                || jobHistory.JobType == 4
                || jobHistory.JobType == 5
                || jobHistory.JobType == 6;
        }
    }
}
