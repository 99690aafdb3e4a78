/*
 * Runs one pass of scheduled work: it e-mails notifications for job histories that fall inside
 * each action's due window, retries notifications that were never sent, and then grooms the job
 * history of every agent. Main sets up logging first, reads an optional database command timeout,
 * and builds the mapper and LogReader kept in static fields. It then calls SendNotifications and
 * GroomJobHistories in that order. Each of those opens its own database context. An exception that
 * escapes either one is logged and sets the exit code to -1, so grooming is skipped when
 * notification processing throws.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs.Log;
using ManagementServer.Service.BLL.Mapping.Profiles;
using ManagementServer.Service.BLL.Repository;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using DotNetCoreEnterpriseLibraryConfigurationSourceFactory = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationSourceFactory;
using DotNetCoreEnterpriseLibraryLogWriter = Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter;
using DotNetCoreEnterpriseLibraryLogWriterFactory = Microsoft.Practices.EnterpriseLibrary.Logging.LogWriterFactory;
using DotNetCoreEnterpriseLibraryLogger = Microsoft.Practices.EnterpriseLibrary.Logging.Logger;
using Action = ManagementServer.Database.Model.action;
using Agent = ManagementServer.Database.Model.agent;
using Notification = ManagementServer.Database.Model.notification;
using JobStatus = ManagementServer.Database.Model.job_status;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.ScheduledTask.Console
{
    /// <summary>
    ///     The Program class contains the entry point for the application.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Set once in Main before any work method runs; the repositories created in
        /// SendNotifications and GroomJobHistories receive these, so those methods depend on Main
        /// having assigned them first.
        /// </summary>
        private static IMapper mappingEngine;
        private static LogReader logReader;

        /// <summary>
        ///     Application entry point.
        /// </summary>
        /// <param name="args">
        ///     The command-line arguments.
        /// </param>
        public static void Main(string[] args)
        {
            try
            {
                // Runs before anything else because the catch block below and the warning and
                // error paths in SendNotifications all write through the static Logger.
                ConfigureLogging();

                int? commandTimeout = null;
                string commandTimeoutText = ConfigurationManager.AppSettings["DatabaseCommandTimeout"];
                // A missing setting leaves the timeout null. A value such as "120" becomes 120.
                // Non-numeric text makes int.Parse throw, which lands in the catch below before
                // any database work starts.
                if (commandTimeoutText != null)
                {
                    commandTimeout = int.Parse(commandTimeoutText);
                }

                // AddMaps registers every AutoMapper profile found in the assembly that contains
                // AgentDeviceProfile, not only that one profile.
                mappingEngine = new MapperConfiguration(config => { config.AddMaps(typeof(AgentDeviceProfile)); })
                    .CreateMapper();
                logReader = new LogReader(mappingEngine);
                
                SendNotifications(commandTimeout);
                GroomJobHistories(commandTimeout);
            }
            catch (Exception ex)
            {
                DotNetCoreEnterpriseLibraryLogger.Write(ex, "Error");
                // A non-zero exit code lets whatever launched the process detect that the run
                // failed, even though the exception itself is swallowed here.
                Environment.ExitCode = -1;
            }
        }

        private static void ConfigureLogging()
        {
            using(var configurationSource = DotNetCoreEnterpriseLibraryConfigurationSourceFactory.Create())
            {
                // The writer serves the Logger for the rest of the run, so it is not disposed here.
                DotNetCoreEnterpriseLibraryLogWriter writer = new DotNetCoreEnterpriseLibraryLogWriterFactory(configurationSource).Create();
                // Passing true makes the call throw if a writer was already set, so logging can
                // only be configured once per process.
                DotNetCoreEnterpriseLibraryLogger.SetLogWriter(writer, true);
            }
        }

        private static void SendNotifications(int? commandTimeout)
        {
            // Captured once, so every scheduled action is compared against the same instant. The
            // Immediate case reads the clock again.
            DateTime utcNow = DateTime.UtcNow;

            using (ManagementServerDatabase db = new ManagementServerDatabase(commandTimeout))
            {
                var applicationSettingsRepository = new ApplicationSettingsRepository(db, mappingEngine, null);
                // The notification settings are read once, and the same server object sends mail
                // for every action and for the retries at the end.
                EmailServer emailServer = new EmailServer(applicationSettingsRepository.GetNotificationSettings(true));

                // The actions are materialized first, so the loop walks a fixed list while its
                // body runs more queries and calls SaveChanges on the same context.
                foreach (Action action in db.actions.ToArray())
                {
                    DateTime minimumDateTime = action.LastRunDateTime;
                    DateTime maximumDateTime;

                    switch (action.notification_interval_types.Name)
                    {
                        case "Daily":
                        {
                            // A null NotificationTime falls back to DateTime.MinValue, whose time
                            // of day is midnight.
                            DateTime candidateDateTime = action.NotificationTime
                                                         ?? DateTime.MinValue;
                            TimeSpan candidateTimeOfDay = candidateDateTime.TimeOfDay;
                            
                            // The window ends at the notification time of day, the day after the
                            // last run's date.
                            DateTime candidateDate = minimumDateTime.Date.AddDays(1);
                            
                            DateTime proposedDateTime = candidateDate + candidateTimeOfDay;
                            // The action is not yet due. Skipping it here leaves LastRunDateTime
                            // untouched, so the same window is checked again on the next run. For
                            // example, with a last run at 14:30 and a notification time of 08:00,
                            // the window closes at 08:00 the next day.
                            if (utcNow < proposedDateTime)
                            {
                                continue;
                            }

                            maximumDateTime = proposedDateTime;
                            break;
                        }
                        
                        case "Weekly":
                        {
                            DayOfWeek candidateDayOfWeek = action.DayOfTheWeek;
                            // The search starts one day after the last run and keeps its time of
                            // day, then steps forward to the requested weekday, so the result is
                            // one to seven days later. A last run on Monday at 09:00 with Monday
                            // selected gives the following Monday at 09:00.
                            DateTime candidateDate = minimumDateTime.AddDays(1);

                            while (candidateDate.DayOfWeek != candidateDayOfWeek)
                            {
                                candidateDate = candidateDate.AddDays(1);
                            }

                            if (utcNow < candidateDate)
                            {
                                continue;
                            }

                            maximumDateTime = candidateDate;
                            break;
                        }

                        case "Monthly":
                        {
                            int candidateDay = action.DayOfTheMonth;
                            // The date is midnight on DayOfTheMonth in the last run's month. The
                            // constructor throws if that day does not exist in that month, and the
                            // exception ends the whole run in Main.
                            DateTime candidateDate = new DateTime(
                                minimumDateTime.Year,
                                minimumDateTime.Month,
                                candidateDay);

                            // If the last run was already on or past the target day, the window
                            // moves to the next month. A last run on the 20th with day 15 gives
                            // the 15th of the following month. AddMonths clamps to the last day
                            // when the next month is shorter.
                            if (minimumDateTime.Day >= candidateDay)
                            {
                                candidateDate = candidateDate.AddMonths(1);
                            }

                            if (utcNow < candidateDate)
                            {
                                continue;
                            }

                            maximumDateTime = candidateDate;
                            break;
                        }

                        case "Immediate":
                        {
                            // Immediate actions are always due, and their window extends to the
                            // current clock on every run.
                            maximumDateTime = DateTime.UtcNow;
                            break;
                        }

                        default:
                        {
                            // An unknown interval name stops the loop. Actions already processed
                            // keep their saved LastRunDateTime, but later actions, the retries and
                            // grooming do not run.
                            throw new NotSupportedException(action.notification_interval_types.Name);
                        }
                    }

                    string[] jobStatusDescriptions = action
                        .jobStatuses
                        .Select(x => x.Status)
                        .ToArray();
                    List<byte> jobStatuses = new List<byte>();
                    foreach (string jobStatusDescription in jobStatusDescriptions)
                    {
                        byte? jobStatus = JobStatusMapper.Map(jobStatusDescription);
                        if (!jobStatus.HasValue)
                        {
                            const string warningMessageFormat = "Unsupported job status name: {0}";
                            DotNetCoreEnterpriseLibraryLogger.Write(
                                string.Format(warningMessageFormat, jobStatusDescription),
                                "Warning");
                            continue;
                        }
                        jobStatuses.Add(jobStatus.Value);
                    }

                    // Only histories from agents linked to this action qualify.
                    long[] agentIds = action.agents.Select(x => x.AgentId).ToArray();

                    var jobHistoryRepository = new JobHistoryRepository(db, applicationSettingsRepository, logReader);

                    // The repository selects histories by time window, and the status and agent
                    // filters are then applied in memory.
                    foreach (JobHistory jobHistory in jobHistoryRepository
                        .GetJobHistoriesForNotification(minimumDateTime, maximumDateTime)
                        .Where(x => jobStatuses.Contains(x.JobStatus) &&
                                    agentIds.Contains(x.AgentId))
                        .ToArray())
                    {
                        EmailMessage emailMessage = CreateEmailMessage(action, jobHistory);

                        DateTime? sentDateTime = null;

                        // A failed send is logged rather than rethrown, so one bad message does
                        // not stop the others. The notification is still recorded below with a
                        // null sent time, which makes it eligible for the retry loop.
                        try
                        {
                            sentDateTime = emailServer.Send(emailMessage);
                        }
                        catch (Exception ex)
                        {
                            DotNetCoreEnterpriseLibraryLogger.Write(ex, "Error");
                        }

                        ManagementServer.Service.BLL.Notification.Add(
                            db,
                            emailMessage,
                            action,
                            jobHistory,
                            sentDateTime);
                    }

                    // Saved per action, so an action finished before a later failure is not
                    // processed again on the next run.
                    action.LastRunDateTime = maximumDateTime;
                    db.SaveChanges();
                }

                // If there was a problem sending an e-mail, try sending it again.
                var notifications = db
                    .notifications
                    .Where(x => x.SentDateTime == null);
                // Every notification row still lacking a SentDateTime is retried, so a failure
                // stays queued until a later send succeeds.
                foreach (Notification notification in notifications)
                {
                    EmailMessage emailMessage = new EmailMessage
                    {
                        RecipientToEmailAddresses = notification.RecipientTo,
                        Subject = notification.Subject,
                        Body = notification.Body,
                        IsBodyHtml = notification.IsBodyHtml
                    };
                    try
                    {
                        DateTime? sentDateTime = emailServer.Send(emailMessage);
                        notification.SentDateTime = sentDateTime;
                        // Each successful retry is saved on its own, so one failing message does
                        // not roll back the others.
                        db.SaveChanges();
                    }
                    catch (Exception ex)
                    {
                        DotNetCoreEnterpriseLibraryLogger.Write(ex, "Error");
                    }
                }
            }
        }

        private static void GroomJobHistories(int? commandTimeout)
        {
            using (ManagementServerDatabase db = new ManagementServerDatabase(commandTimeout))
            {
                // The agent GUIDs are loaded untracked and up front, and each agent's history is
                // then groomed in turn through the same repository.
                List<Guid> agentGuids = db
                    .agents
                    .AsNoTracking()
                    .Select(x => x.AgentGuid)
                    .ToList();
                var applicationSettingsRepository = new ApplicationSettingsRepository(db, mappingEngine, null);
                var jobHistoryRepository = new JobHistoryRepository(db, applicationSettingsRepository, logReader);
                foreach (Guid agentGuid in agentGuids)
                {
                    jobHistoryRepository.GroomJobHistory(agentGuid);
                }
            }
        }

        /// <summary>
        /// The subject and body share one substitution step. The recipient list and the HTML flag
        /// are copied from the action unchanged.
        /// </summary>
        private static EmailMessage CreateEmailMessage(Action action, JobHistory jobHistory)
        {
            string subject = SubstituteVariables(action.Subject, action, jobHistory);
            string body = SubstituteVariables(action.Body, action, jobHistory);
            var emailMessage = new EmailMessage
            {
                RecipientToEmailAddresses = action.RecipientTo,
                Subject = subject,
                Body = body,
                IsBodyHtml = action.IsBodyHtml
            };

            return emailMessage;
        }

        private static string SubstituteVariables(string template, Action action, JobHistory jobHistory)
        {
            // No key here is a prefix of another, so the order of replacements does not cut a
            // token short. NotificationTime uses a 12-hour clock with an AM/PM designator, so
            // 14:05 renders as "02:05:00 PM" under an English culture.
            var provider = new Dictionary<string, string>
            {
                {"$notificationIntervalType", action.notification_interval_types.Name},
                {"$notificationTime", action.NotificationTime.HasValue ? action.NotificationTime.Value.ToString("hh:mm:ss tt") : string.Empty},
                {"$dayOfTheMonth", action.DayOfTheMonth.ToString()},
                {"$dayOfTheWeek", action.DayOfTheWeek.ToString()},
                {"$agentName", jobHistory.AgentFriendlyName},
                {"$groupName", jobHistory.AgentGroupName},
                {"$jobName", jobHistory.JobName},
                {"$jobStatus", JobStatusMapper.Map(jobHistory.JobStatus)},
                {"$jobType", jobHistory.JobType.ToString()},
                {"$startDateTime", jobHistory.StartDateTime.ToString()},
                {"$endDateTime", jobHistory.EndDateTime.HasValue ? jobHistory.EndDateTime.Value.ToString() : string.Empty},
                {"$backupClientVersionNumber", jobHistory.BackupClientVersionNumber},
            };
            // The template is the seed, and each pair replaces all occurrences of its token in
            // turn. For example, "$jobName on $agentName", with job name "Nightly" and agent name
            // "Server1", becomes "Nightly on Server1".
            return provider.Aggregate(template,
                (s, r) => s.Replace(r.Key, r.Value));
        }
    }
}
