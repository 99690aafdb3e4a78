/*
 * Reads and writes agent job history rows and their stored logs through an Entity Framework
 * context, and keeps the agent row's "last reported" fields in step as jobs are opened and closed.
 * CreateNewJobHistory opens a job in the Started state, one of the UpdateJobHistory overloads
 * closes it, and UpdateJobLog attaches logs that GetAgentJob later parses with the LogReader. Read
 * methods project job_history rows into JobHistory objects, either with ConvertToJobHistory or
 * with inline projections. Grooming removes excess or aged jobs through DeleteJobHistories, which
 * spares jobs that still have unsent notifications.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Extensions;
using ManagementServer.Service.BLL.ExtensionMethods;
using ManagementServer.Service.BLL.Extensions;
using ManagementServer.Service.BLL.Jobs.Log;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Z.EntityFramework.Plus;

namespace ManagementServer.Service.BLL.Repository
{
    /// <summary>
    /// Holds no state of its own beyond the injected context and helpers, so every query and save
    /// goes through the shared context it was built with.
    /// </summary>
    public class JobHistoryRepository
    {
        /// <summary>
        /// Shared unit of work: entities loaded or added here are written by SaveChanges in the
        /// same methods.
        /// </summary>
        private readonly ManagementServerDatabase context;

        /// <summary>
        /// Supplies the oldest acceptable log date and the agent grooming settings.
        /// </summary>
        private readonly ApplicationSettingsRepository applicationSettingsRepository;
        /// <summary>
        /// Parses stored Summary and Details log bytes into JobLog objects for GetAgentJob.
        /// </summary>
        private readonly LogReader logReader;

        public JobHistoryRepository(ManagementServerDatabase context, ApplicationSettingsRepository applicationSettingsRepository, LogReader logReader)
        {
            this.context = context;
            this.applicationSettingsRepository = applicationSettingsRepository;
            this.logReader = logReader;
        }

        /// <summary>
        /// Both range bounds are inclusive and apply to the start time only, so a job that started
        /// inside the range is returned even if it ended after it. Results come newest first.
        /// </summary>
        public List<JobHistory> GetAgentJobHistory(long agentId, DateTime startDateUtc, DateTime endDateUtc)
        {
            var jobHistories = context.job_history
                .Where(x => x.agent.AgentId == agentId)
                .Where(x => x.StartDateTime >= startDateUtc && x.StartDateTime <= endDateUtc)
                .OrderByDescending(x => x.StartDateTime);

            return jobHistories.ConvertToJobHistory().ToList();
        }

        public List<JobHistory> GetAllActiveJobs()
        {
            // Covers every agent, with no ordering, and includes jobs of any type that are still
            // marked Started.
            var jobHistories = context.job_history.Where(x => x.Status == (byte)Common.JobStatus.Started);

            return jobHistories.ConvertToJobHistory().ToList();
        }

        public List<JobHistory> GetAllActiveJobs(List<long> agentIdList)
        {
            // The Contains call becomes a SQL IN filter, so an empty agentIdList yields an empty
            // result.
            var jobHistories = context.job_history.Where(x => x.Status == (byte)Common.JobStatus.Started && agentIdList.Contains(x.AgentId));
            return jobHistories.ConvertToJobHistory().ToList();
        }

        public List<JobHistory> GetAllAgentsLastJobHistory()
        {
            // Only finished backup jobs count, meaning those with an EndDateTime. Grouping runs in
            // memory after ToList, so every matching row is loaded first. For example, an agent
            // with finished backups that started at 01:00 and 03:00 yields only the 03:00 one.
            // Agents with no finished backup do not appear.
            return context.job_history
                .Where(j => j.EndDateTime != null && j.JobType == (byte)JobType.Backup)
                .ConvertToJobHistory()
                .ToList()
                .GroupBy(j => j.AgentId)
                .Select(h =>
                {
                    return h.OrderByDescending(g => g.StartDateTime).FirstOrDefault();
                }).ToList();
        }

        public List<JobHistory> GetAllAgentsLastJobHistory(List<long> agentIdList)
        {
            // Same as the overload above, restricted to the listed agents. An empty list returns
            // nothing.
            return context.job_history
                .Where(j => j.EndDateTime != null && j.JobType == (byte)JobType.Backup && agentIdList.Contains(j.AgentId))
                .ConvertToJobHistory()
                .ToList()
                .GroupBy(j => j.AgentId)
                .Select(h =>
                {
                    return h.OrderByDescending(g => g.StartDateTime).FirstOrDefault();
                }).ToList();
        }

        public JobHistory GetAgentActiveJob(long agentId)
        {
            // Only the agent's newest job by start time is examined. If that job has finished, the
            // result is null even when an older job is still Started.
            var lastAgentJobHistory = context.job_history
                .Where(x => x.AgentId == agentId)
                .OrderByDescending(x => x.StartDateTime)
                .ConvertToJobHistory()
                .FirstOrDefault();

            if (lastAgentJobHistory != null && lastAgentJobHistory.JobStatus == (byte)Common.JobStatus.Started)
                return lastAgentJobHistory;

            return null;
        }

        public List<JobHistory> GetJobHistories(DateTime startDateUtc, DateTime endDateUtc)
        {
            // The inline projection also pulls the agent's name, group and client version. HasLog
            // is true when at least one job_log row of any type exists for the job.
            var histories = context.job_history
                .Where(j => j.StartDateTime >= startDateUtc && j.StartDateTime <= endDateUtc)
                .OrderByDescending(j => j.StartDateTime)
                .Select(j => new JobHistory
                {
                    AgentFriendlyName = j.agent.FriendlyName,
                    AgentGroupName = j.agent.group.GroupName,
                    JobId = j.JobId,
                    AgentId = j.AgentId,
                    GroupId = j.agent.GroupId,
                    JobName = j.JobName,
                    JobType = (JobType)j.JobType,
                    JobStatus = j.Status,
                    StartDateTime = j.StartDateTime,
                    EndDateTime = j.EndDateTime,
                    HasLog = j.job_log.Count > 0,
                    BackupClientVersionNumber = j.agent.BackupClientVersionNumber
                });

            return histories.ToList();
        }

        public List<JobHistory> GetJobHistoriesForNotification(DateTime startDateUtc, DateTime endDateUtc)
        {
            // Because && binds tighter than ||, two cases match. The first is a job that started
            // inside the window and is still Started. The second is a job that has left Started,
            // whose end falls inside the window and whose start is before the window end. With a
            // 10:00–11:00 window, a job from 09:30–10:20 is included, a still-running job started
            // at 10:30 is included, and a still-running job started at 09:00 is not.
            var histories = context.job_history
                .Where(x => (x.StartDateTime >= startDateUtc && x.StartDateTime <= endDateUtc && x.Status == (int)Common.JobStatus.Started || x.StartDateTime < endDateUtc && x.EndDateTime >= startDateUtc && x.EndDateTime <= endDateUtc && x.Status != (int)Common.JobStatus.Started))
                .OrderByDescending(x => x.StartDateTime)
                .Select(x => new JobHistory
                {
                    AgentFriendlyName = x.agent.FriendlyName,
                    AgentGroupName = x.agent.group.GroupName,
                    JobId = x.JobId,
                    AgentId = x.AgentId,
                    GroupId = x.agent.GroupId,
                    JobName = x.JobName,
                    JobType = (JobType)x.JobType,
                    JobStatus = x.Status,
                    StartDateTime = x.StartDateTime,
                    EndDateTime = x.EndDateTime,
                    HasLog = x.job_log.Count > 0,
                    BackupClientVersionNumber = x.agent.BackupClientVersionNumber
                });

            return histories.ToList();
        }

        public int GetJobHistoryCount(DateTime startDateUtc, DateTime endDateUtc, JobType jobType, byte status)
        {
            // A job must both start and end inside the range. Because the end is compared in SQL,
            // a job with no EndDateTime never matches, so running jobs are not counted.
            return context.job_history.Count(h => h.StartDateTime >= startDateUtc
                                                  && h.EndDateTime <= endDateUtc
                                                  && h.JobType == (byte)jobType
                                                  && h.Status == status);
        }

        public int GetJobHistoryCount(DateTime startDateUtc, DateTime endDateUtc, JobType jobType, byte status, List<long> agentIdList)
        {
            // Same count as above, limited to the listed agents.
            return context.job_history.Count(h => h.StartDateTime >= startDateUtc
                                                  && h.EndDateTime <= endDateUtc
                                                  && h.JobType == (byte)jobType
                                                  && h.Status == status
                                                  && agentIdList.Contains(h.AgentId));
        }

        /// <summary>
        /// Returns the later of the configured oldest acceptable log date and the agent's
        /// LastReportedJobHistoryDate. An unknown GUID or an unset date is treated as
        /// DateTime.MinValue, and when both values are MinValue the result is null. For example, if
        /// the cutoff is day 10 and the agent last reported on day 8, the result is day 10.
        /// </summary>
        public DateTime? GetAgentLastReportedJobHistoryDateTime(Guid agentGuid)
        {
            var oldestAcceptableLogDate = applicationSettingsRepository.GetOldestAcceptableLogDate();

            var lastReportedJobDate = context.agents
                .Where(x => x.AgentGuid == agentGuid)
                .Select(x => x.LastReportedJobHistoryDate)
                .FirstOrDefault();

            if (lastReportedJobDate == null)
                lastReportedJobDate = DateTime.MinValue;

            if (oldestAcceptableLogDate == DateTime.MinValue && lastReportedJobDate == DateTime.MinValue)
                return null;

            if (oldestAcceptableLogDate > lastReportedJobDate)
                return oldestAcceptableLogDate;

            return lastReportedJobDate;
        }

        public job_history GetLastAgentJobHistory(Guid agentGuid)
        {
            // Returns the tracked entity rather than a JobHistory projection, so a caller's
            // changes to it are saved by the next SaveChanges on this context.
            return context.job_history.Where(j => j.agent.AgentGuid == agentGuid).OrderByDescending(j => j.StartDateTime).FirstOrDefault();
        }

        public JobLog GetJobLogByType(long agentId, long jobId, LogFileType logFileType)
        {
            // SingleOrDefault throws if two logs of the same type exist for the job. The
            // UpdateJobLog methods avoid creating such duplicates by checking first.
            var backupLog = context.job_log.SingleOrDefault(x => x.JobId == jobId && x.job_history.AgentId == agentId && x.JobTypeId == (int) logFileType);

            if (backupLog != null)
            {
                return new JobLog
                {
                    JobId = backupLog.JobId,
                    AgentId = backupLog.job_history.AgentId,
                    Log = backupLog.JobLog,
                };
            }
            return null;
        }

        /// <summary>
        /// Retrieving Agent job logs.
        /// </summary>
        public JobLog GetAgentJob(long agentId, long jobId, LogFileType logFileType, bool includeExceptions)
        {
            // PlainText returns the stored bytes as they are. Summary and Details both parse the
            // Summary log together with the Details (file list) log, and an empty stream stands in when no
            // Details log exists. A missing Summary log gives null.
            if (logFileType == LogFileType.PlainText)
            {
                // Returns the raw stored bytes without parsing them.
                var backupLog = context.job_log.SingleOrDefault(x => x.JobId == jobId && x.job_history.AgentId == agentId && x.JobTypeId == (int)logFileType);
                if (backupLog == null)
                    return null;

                return new JobLog
                {
                    JobId = backupLog.JobId,
                    AgentId = backupLog.job_history.AgentId,
                    Log = backupLog.JobLog
                };
            }

            if (logFileType == LogFileType.Summary)
            {
                // Both parsed views need the Summary log. Without it there is nothing to parse, so
                // the result is null.
                var backupJobLog = GetJobLogByType(agentId, jobId, LogFileType.Summary);
                if (backupJobLog == null)
                    return null;

                var backupByteArray = backupJobLog.Log;
                // Wraps the whole stored array. The stream stays open while the Details log is
                // fetched, because both streams must be passed to the reader together.
                using (var backupStream = new MemoryStream(backupByteArray, 0, backupByteArray.Length))
                {
                    var trackedLog = GetJobLogByType(agentId, jobId, LogFileType.Details);
                    if (trackedLog == null)
                    {
                        // A Details log is optional. An empty stream lets ReadXml run on the
                        // Summary log alone.
                        using (var trackedStream = new MemoryStream())
                        {
                            var jobLog = logReader.ReadXml(backupStream, trackedStream, includeExceptions);
                            // Set here because the reader only sees stream contents, not the job
                            // id.
                            jobLog.JobId = jobId;
                            return jobLog;
                        }
                    }
                    var trackedByteArray = trackedLog.Log;
                    using (var trackedStream = new MemoryStream(trackedByteArray, 0, trackedByteArray.Length))
                    {
                        var jobLog = logReader.ReadXml(backupStream, trackedStream, includeExceptions);
                        jobLog.JobId = jobId;
                        return jobLog;
                    }
                }
            }

            if (logFileType == LogFileType.Details)
            {
                // Reads the same two logs as the Summary case but parses them with
                // ReadFileListXml. That call takes no includeExceptions argument, so the flag has
                // no effect on this path.
                var backupJobLog = GetJobLogByType(agentId, jobId, LogFileType.Summary);
                if (backupJobLog == null)
                    return null;

                var backupByteArray = backupJobLog.Log;
                using (var backupStream = new MemoryStream(backupByteArray, 0, backupByteArray.Length))
                {
                    var trackedLog = GetJobLogByType(agentId, jobId, LogFileType.Details);
                    if (trackedLog == null)
                    {
                        using (var trackedStream = new MemoryStream())
                        {
                            var jobLog = logReader.ReadFileListXml(backupStream, trackedStream);
                            jobLog.JobId = jobId;
                            return jobLog;
                        }
                    }
                    var trackedByteArray = trackedLog.Log;
                    using (var trackedStream = new MemoryStream(trackedByteArray, 0, trackedByteArray.Length))
                    {
                        var jobLog = logReader.ReadFileListXml(backupStream, trackedStream);
                        jobLog.JobId = jobId;
                        return jobLog;
                    }
                }
            }
            // Any other LogFileType value ends here.
            throw new NotSupportedException(string.Format("Log file type: {0}", logFileType.ToString()));
        }

        public job_history CreateNewJobHistory(Guid agentGuid, JobType jobType, string jobName, DateTime startDateUtc)
        {
            // An unknown agent GUID returns null and saves nothing.
            var agent = context.agents.SingleOrDefault(a => a.AgentGuid == agentGuid);
            if (agent == null)
                return null;

            // Lookup by agent, job type and exact start time makes the call repeatable. A repeat
            // returns the existing row and leaves the agent fields untouched.
            var jobHistory = context.job_history.FirstOrDefault(j => j.AgentId == agent.AgentId && j.JobType == (byte)jobType && j.StartDateTime == startDateUtc);
            if (jobHistory == null)
            {
                jobHistory = new job_history
                {
                    agent = agent,
                    AgentId = agent.AgentId,
                    StartDateTime = startDateUtc,
                    JobType = (byte)jobType,
                    JobName = jobName,
                    Status = (byte)Common.JobStatus.Started
                };
                context.job_history.Add(jobHistory);

                // Update LastReportedJobHistoryDate to grab all Active Jobs 
                if (agent.LastReportedJobHistoryDate == null || agent.LastReportedJobHistoryDate <= startDateUtc)
                    agent.LastReportedJobHistoryDate = startDateUtc;

                // Update LastReportedBackupJobDate
                if (jobHistory.IsBackupJob() 
                    && (agent.LastReportedBackupJobDate == null
                        || agent.LastReportedBackupJobDate <= startDateUtc))
                {
                    // A new backup that is at least as recent as the recorded one becomes the
                    // agent's latest. Its size, duration and file count are not known yet, so they
                    // are cleared rather than left over from the previous backup.
                    agent.LastReportedBackupJobStatus = jobHistory.Status;
                    agent.LastReportedBackupJobDate = startDateUtc;
                    agent.LastReportedBackupJobSizeInBytes = null;
                    agent.LastReportedBackupJobDurationInSeconds = null;
                    agent.LastReportedBackupJobNumberOfFiles = null;
                }


            }

            // Saves the new job and the agent changes together. On a repeat call the existing row
            // is returned with nothing new to save.
            context.SaveChanges();
            return jobHistory;
        }

        public job_history UpdateJobHistory(Guid agentGuid, long jobId, byte jobStatus, DateTime endDateUtc)
        {
            // The job must belong to the agent with this GUID. Otherwise the result is null and
            // nothing is saved.
            var jobToUpdate = context.job_history.SingleOrDefault(j => j.agent.AgentGuid == agentGuid && j.JobId == jobId);

            if (jobToUpdate == null)
                return null;

            var agent = context.agents.SingleOrDefault(a => a.AgentId == jobToUpdate.AgentId);

            if (agent != null)
            {

                // Update LastReportedJobHistoryDate to grab all Active Jobs 
                if (agent.LastReportedJobHistoryDate == null || agent.LastReportedJobHistoryDate <= jobToUpdate.StartDateTime)
                    agent.LastReportedJobHistoryDate = jobToUpdate.StartDateTime;

                // This overload carries only a status. It touches the agent's backup status only
                // when the recorded latest backup date equals this job's start, meaning this job
                // is the agent's latest backup. An older backup finishing late therefore does not
                // overwrite it.
                if (jobToUpdate.IsBackupJob())
                {
                    // Update LastReportedBackupJobDate
                    if (agent.LastReportedBackupJobDate == jobToUpdate.StartDateTime)
                    {
                        agent.LastReportedBackupJobStatus = jobStatus;
                    }

                }
            }

            // The job row itself is always closed out, whether or not the agent row was updated.
            jobToUpdate.Status = jobStatus;
            jobToUpdate.EndDateTime = endDateUtc;
            context.SaveChanges();

            return jobToUpdate;
        }

        public job_history UpdateJobHistory(Guid agentGuid, JobHistory jobHistory)
        {
            // Same ownership check as the overload above, using the JobId carried by the
            // JobHistory.
            var jobToUpdate = context.job_history.SingleOrDefault(j => j.agent.AgentGuid == agentGuid && j.JobId == jobHistory.JobId);

            if (jobToUpdate == null)
                return null;


            var agent = context.agents.SingleOrDefault(a => a.AgentId == jobToUpdate.AgentId);

            if (agent != null)
            {

                // Update LastReportedJobHistoryDate to grab all Active Jobs 
                if (agent.LastReportedJobHistoryDate == null || agent.LastReportedJobHistoryDate <= jobToUpdate.StartDateTime)
                    agent.LastReportedJobHistoryDate = jobToUpdate.StartDateTime;

                // Unlike the status-only overload, this one also claims the agent's latest-backup
                // slot when the recorded date is null or not newer than this job's start. It then
                // copies the final size, duration and file count.
                if (jobToUpdate.IsBackupJob())
                {
                    // Update LastReportedBackupJobDate
                    if (agent.LastReportedBackupJobDate == null
                        || agent.LastReportedBackupJobDate <= jobToUpdate.StartDateTime)

                    {
                        agent.LastReportedBackupJobDate = jobToUpdate.StartDateTime;
                        agent.LastReportedBackupJobStatus = jobHistory.JobStatus;
                        agent.LastReportedBackupJobSizeInBytes = jobHistory.SizeInBytes;
                        agent.LastReportedBackupJobDurationInSeconds = jobHistory.DurationInSeconds;
                        agent.LastReportedBackupJobNumberOfFiles = jobHistory.NumberOfFiles;
                    }

                }
            }

            // The end time and statistics come from the caller's JobHistory, which may carry
            // nulls.
            jobToUpdate.Status = jobHistory.JobStatus;
            jobToUpdate.EndDateTime = jobHistory.EndDateTime;
            jobToUpdate.SizeInBytes = jobHistory.SizeInBytes;
            jobToUpdate.NumberOfFiles = jobHistory.NumberOfFiles;
            jobToUpdate.DurationInSeconds = jobHistory.DurationInSeconds;

            context.SaveChanges();

            return jobToUpdate;
        }

        /// <summary>
        /// Adds the log only when the job belongs to the agent and no log of this type exists yet.
        /// It calls no SaveChanges, so the row is written by a later SaveChanges on the shared
        /// context.
        /// </summary>
        public void UpdateJobLog(Guid agentGuid, long jobId, byte[] backupLog, LogFileType logFileType)
        {
            int jobTypeId = (int)logFileType;

            if (context.job_history.Any(h => h.agent.AgentGuid == agentGuid && h.JobId == jobId))
            {
                if (!context.job_log.Any(jl => jl.JobId == jobId && jl.JobTypeId == jobTypeId))
                {
                    var newJobLog = new job_log
                    {
                        JobId = jobId,
                        JobLog = backupLog,
                        JobTypeId = jobTypeId
                    };

                    context.job_log.Add(newJobLog);
                }
            }
        }

        /// <summary>
        /// Streams the log through the context's InsertJobLog extension, passing the declared
        /// length. Any skipped insert, whether from a wrong agent or job or a log that already
        /// exists, is logged as a warning instead of throwing.
        /// </summary>
        public void UpdateJobLog(Guid agentGuid, long jobId, long logFileLengthInBytes, LogFileType logFileType, Stream logFileContents)
        {
            int jobTypeId = (int)logFileType;

            if (context.job_history.Any(h => h.agent.AgentGuid == agentGuid && h.JobId == jobId))
            {
                if (!context.job_log.Any(jl => jl.JobId == jobId && jl.JobTypeId == jobTypeId))
                {
                    context.InsertJobLog(jobId, logFileLengthInBytes, jobTypeId, logFileContents);
                    return;
                }
            }

            Logger.Write(string.Format("Job history for agent GUID '{0}' with job id '{1}' and job type '{2}' doesn't exist or log already exists.", agentGuid, jobId, logFileType), "Warning");
        }

        public void DeleteJobHistory(long agentId, long jobId)
        {
            // Matching on both ids keeps one agent from deleting another agent's job.
            var jobHistory = context.job_history.SingleOrDefault(j => j.JobId == jobId && j.AgentId == agentId);
            if (jobHistory != null)
            {
                // Its notifications hold the job (ON DELETE NO ACTION): they go with it.
                context.notifications.Where(n => n.JobId == jobId).ToList().ForEach(n => context.notifications.Remove(n));
                context.job_history.Remove(jobHistory);
            }
            // Runs even when no job matched, in which case there is nothing to write.
            context.SaveChanges();
        }

        public void DeleteExcessAgentJobHistory(Guid agentGuid, int maximumNumberOfLogs)
        {
            // The quick count avoids building the delete query when the agent is within its limit.
            if (context.job_history.AsNoTracking().Count(j => j.agent.AgentGuid == agentGuid) <= maximumNumberOfLogs)
                return;

            // Keeps the agent's newest jobs by JobId, not by start time. For example, with a limit
            // of 3 and job ids 1 to 5, ids 1 and 2 are selected for deletion. The query stays
            // unexecuted and is composed into the delete below.
            var jobAgentsHistoriesToExceptLast = context.job_history.AsNoTracking()
                .Where(j => j.agent.AgentGuid == agentGuid)
                .OrderByDescending(g => g.JobId)
                .Skip(maximumNumberOfLogs)
                // SQLite's SQL generator writes a Skip with no Take as an OFFSET with no LIMIT,
                // which SQLite rejects; the Take gives it its LIMIT.
                .Take(int.MaxValue)
                .Select(x => x.JobId);

            DeleteJobHistories(jobAgentsHistoriesToExceptLast);
        }

        public void DeleteOldJobHistory(int maximumLogAgeInDays)
        {
            // The cutoff is relative to the current UTC time. A value of 30 selects jobs that
            // started more than 30 days ago, across all agents.
            var oldestAcceptableLogDate = DateTime.UtcNow.AddDays(-maximumLogAgeInDays);
            var oldJobHistories = context.job_history.AsNoTracking().Where(j => j.StartDateTime < oldestAcceptableLogDate).Select(x => x.JobId);

            DeleteJobHistories(oldJobHistories);
        }

        public void GroomJobHistory(Guid agentGuid)
        {
            // The two grooming rules are independent. Either one, both or neither may run, and the
            // age rule applies to every agent, not just the given one.
            var settings = applicationSettingsRepository.GetAgentSettings();

            if (settings.EnableDeleteAgentExcessLogs)
                DeleteExcessAgentJobHistory(agentGuid, settings.MaximumLogNumberPerAgent);

            if (settings.EnableDeleteOldLogs)
                DeleteOldJobHistory(settings.MaximumLogAgeInDays);
        }

        /// <summary>
        /// Receives an unexecuted query, so the id filters here become subqueries in the generated
        /// SQL. The deletes run as set-based statements that bypass the context's change tracking.
        /// </summary>
        private void DeleteJobHistories(IQueryable<long> jobIds)
        {
            // Jobs with notifications that have not been sent yet are kept
            var notificationJobIds = context.notifications.Where(x => jobIds.Contains(x.JobId) && x.SentDateTime == null).Select(x => x.JobId).Distinct();
            // For example, if jobs 1, 2 and 3 are selected and job 2 has a notification with no
            // SentDateTime, only jobs 1 and 3 are deleted.
            var jobIdsToDelete = jobIds.Except(notificationJobIds);

            // Notifications are removed before the job rows they reference. Only notifications of
            // jobs actually being deleted go, and all of those have already been sent.
            context.notifications.AsNoTracking().Where(x => jobIdsToDelete.Contains(x.JobId)).Delete();
            DatabaseConfiguration.ClearCache<notification>();

            // Deletes the job rows themselves, using the same reduced id set.
            context.job_history.AsNoTracking().Where(j => jobIdsToDelete.Contains(j.JobId)).Delete();
            DatabaseConfiguration.ClearCache<job_history>();
        }
    }
}
