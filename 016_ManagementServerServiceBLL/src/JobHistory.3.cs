/*
 * Lists the job_history rows of one agent as JobHistory objects, copying the fields one by one and
 * yielding each job lazily as the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using ManagementServer.EFProviders;
using ManagementServer.DataEntities;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.BLL;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Common;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Represents a backup job that ran on an agent
    /// </summary>
    public partial class JobHistory
    {
        public static IEnumerable<JobHistory> GetCompletedJobs(long agentId)
        {
            BaseRepository<job_history> jobRepository = new BaseRepository<job_history>();

            var tblJobs = jobRepository.FullTable.Where(j => j.AgentId == agentId);

            foreach (job_history tblJob in tblJobs)
            {
                JobHistory job = new JobHistory();

                job.JobId = tblJob.JobId;
                job.AgentId = tblJob.AgentId;
                job.JobName = tblJob.JobName;
                // The stored JobType number is cast straight to the JobType enum; a C# enum cast
                // does no range check, so a number with no named member passes through as is.
                job.JobType = (JobType)tblJob.JobType;
                job.JobStatus = tblJob.Status;
                job.StartDateTime = tblJob.StartDateTime;
                job.EndDateTime = tblJob.EndDateTime;
                // HasLog is true exactly when the row has a related job_log; the log itself is not
                // copied.
                job.HasLog = (tblJob.job_log != null) ? true : false;

                yield return job;
            }
        }
    }
}
