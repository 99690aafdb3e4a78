/*
 * Runs the scheduled-task console program once against a new SQLite database seeded with agents,
 * job histories, e-mail actions and one unsent notification, then checks what it did.
 * ScheduledTaskRun builds the database, starts a local Python debugging SMTP server, calls
 * Program.Main, then kills the server and collects the Subject lines it printed. xUnit shares that
 * one run with the tests in ScheduledTaskTests, which only read its results: the received
 * subjects, the stored notifications, the daily action's new last-run time and the job histories
 * left after grooming.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AutoMapper;
using JobStatus = ManagementServer.Common.JobStatus;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Mapping.Profiles;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.ScheduledTask.Console;
using Xunit;
using Agent = ManagementServer.Service.BLL.Agent;

namespace ScheduledTask.Tests
{
    /// <summary>
    /// One run of the scheduled task (Program.Main, which sets its log writer once per process) on a
    /// database made by InitializeDatabase and seeded through 016's repositories (settings, agents,
    /// job histories, Notification.Add; the actions as rows), with
    /// Python's smtpd DebuggingServer on 127.0.0.1 as the SMTP server.
    /// </summary>
    public class ScheduledTaskRun
    {
        public readonly string DatabasePath;
        public readonly List<string> ReceivedSubjects = new List<string>();
        /// <summary>
        /// Maps each seeded job name to its JobId; names must be unique, because a repeated name
        /// overwrites the earlier entry.
        /// </summary>
        public readonly Dictionary<string, long> JobIds = new Dictionary<string, long>();
        public readonly int ExitCode;
        public long DailyActionId;
        /// <summary>
        /// The single reference time the seed offsets and the tests' expected values are computed
        /// from.
        /// </summary>
        public DateTime SeededAt;

        public ScheduledTaskRun()
        {
            // A fresh directory per run keeps runs from sharing a database file.
            var directory = Path.Combine(Path.GetTempPath(), "scheduled-task-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            // Makes any connection string that uses |DataDirectory| resolve into this directory.
            AppDomain.CurrentDomain.SetData("DataDirectory", directory);
            DatabasePath = Path.Combine(directory, "ManagementServer.db");
            var port = FreePort();
            using (var db = Open())
            {
                // Seeding needs the initialized tables, the admin user and the lookup rows,
                // because Seed reads them with Single, which throws unless exactly one row
                // matches.
                db.InitializeDatabase();
                Seed(db, port);
            }

            var output = new List<string>();
            // -u turns off output buffering so each printed line arrives as the server writes it;
            // DebuggingServer prints each message it receives instead of delivering it.
            var smtp = new Process { StartInfo = new ProcessStartInfo("python3", "-u -m smtpd -n -c DebuggingServer 127.0.0.1:" + port) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true } };
            // The handler runs on another thread, so the list is locked; a null Data marks the end
            // of the stream.
            smtp.OutputDataReceived += (sender, e) => { lock (output) { if (e.Data != null) output.Add(e.Data); } };
            smtp.Start();
            smtp.BeginOutputReadLine();
            // Without this wait, Program.Main could try to connect before smtpd is listening.
            WaitForPort(port);
            try
            {
                Program.Main(new string[0]);
                // Read from Environment.ExitCode, which is where Main leaves the code.
                ExitCode = Environment.ExitCode;
            }
            finally
            {
                // In finally, so the server process does not outlive a run that throws.
                smtp.Kill();
                // The parameterless WaitForExit also waits for the redirected output to be fully
                // read, so output is complete before it is parsed below.
                smtp.WaitForExit();
            }

            // DebuggingServer prints each message's header lines as Python bytes: b'Subject: ...'
            ReceivedSubjects.AddRange(output.Where(x => x.StartsWith("b'Subject: ")).Select(x => x.Substring(11, x.Length - 12)));
        }

        public ManagementServerDatabase Open()
        {
            // Each call returns a new context that the caller disposes; BinaryGUID=True stores and
            // compares Guid values as 16-byte blobs.
            return new ManagementServerDatabase(new SQLiteConnection("Data Source=" + DatabasePath + ";BinaryGUID=True"));
        }

        private void Seed(ManagementServerDatabase db, int port)
        {
            // AddMaps with a type loads every profile in that type's assembly.
            var mapper = new MapperConfiguration(config => { config.AddMaps(typeof(AgentDeviceProfile)); }).CreateMapper();
            var settings = new ApplicationSettingsRepository(db, mapper);
            settings.UpdateEmailServerSettings(new EmailServerSettings
            {
                EmailServerTypeName = "Custom", EmailServerAddress = "127.0.0.1", EmailServerPort = port, EmailServerRetryCount = 1,
                EmailServerTimeoutIntervalInSeconds = 10, EmailSenderName = "Scheduled task", EmailSenderAddress = "task@127.0.0.1"
            });
            var agentSettings = settings.GetAgentSettings();
            agentSettings.EnableDeleteOldLogs = true;
            agentSettings.MaximumLogAgeInDays = 120;
            agentSettings.EnableDeleteAgentExcessLogs = true;
            // With a limit of 4, agent C's five jobs lose the oldest, c0; agent A keeps four jobs
            // once "old" is removed for its age.
            agentSettings.MaximumLogNumberPerAgent = 4;
            settings.UpdateAgentSettings(agentSettings);

            var agents = new AgentRepository(db, mapper);
            var jobHistories = new JobHistoryRepository(db, settings, null);
            var now = SeededAt = DateTime.UtcNow;
            // UTC midnight on the first day of the month two months before the current one, so the
            // monthly action's day-1 window has passed.
            var monthlyLastRun = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(-2);
            Func<string, Agent> addAgent = name =>
            {
                var agent = new Agent { MachineName = name, FriendlyName = name };
                agents.Add(agent);
                // Re-reading by Guid returns the stored agent, whose AgentId addAction uses to
                // find the agent row.
                return agents.Get(agent.AgentGuid);
            };
            Action<Agent, string, DateTime, JobStatus> addJob = (agent, name, start, status) =>
            {
                var job = jobHistories.CreateNewJobHistory(agent.AgentGuid, ManagementServer.Service.BLL.JobType.Backup, name, start);
                // Sets the final status and an end time ten minutes after the start.
                jobHistories.UpdateJobHistory(agent.AgentGuid, job.JobId, (byte)status, start.AddMinutes(10));
                JobIds[name] = job.JobId;
            };

            // Agent A: one job in each scheduled window, and one older than MaximumLogAgeInDays.
            var agentA = addAgent("pc-a");
            // 200 days is older than the 120-day limit, so grooming deletes it.
            addJob(agentA, "old", now.AddDays(-200), JobStatus.Completed);
            // Today's midnight minus 28 hours is 20:00 two days ago, inside the daily window that
            // runs from 14:37 two days ago to 06:00 yesterday.
            addJob(agentA, "daily", now.Date.AddHours(-28), JobStatus.Completed);
            // Half a day after the weekly action's last run at -8 days.
            addJob(agentA, "weekly", now.AddDays(-7.5), JobStatus.CompletedWithWarning);
            addJob(agentA, "monthly", monthlyLastRun.AddDays(1), JobStatus.Stopped);
            // Agent B: the job of the last hour. Agent C: one job more than MaximumLogNumberPerAgent.
            var agentB = addAgent("pc-b");
            // Thirty minutes ago is after the immediate actions' last run one hour ago.
            addJob(agentB, "immediate", now.AddMinutes(-30), JobStatus.Failed);
            var agentC = addAgent("pc-c");
            for (var i = 0; i < 5; i++)
            {
                // The starts are 2.4 hours apart, from -3 days (c0, the oldest) to -2.6 days (c4);
                // no action watches agent C.
                addJob(agentC, "c" + i, now.AddDays(-3 + i * 0.1), JobStatus.Completed);
            }

            // The actions are rows as the management service stores them (its ActionRepository maps
            // them back through agent and group maps that 016 lacks).
            var admin = db.users.Single(x => x.UserName == "admin");
            Func<string, string, string, Agent, DateTime, long> addAction = (interval, recipients, status, agent, lastRun) =>
            {
                var action = new action
                {
                    UserId = admin.UserId, CreatedBy = admin.UserId, ModifiedBy = admin.UserId, CreatedDate = now, ModifiedDate = now, LastRunDateTime = lastRun,
                    action_types = db.action_types.Single(x => x.Name == "Send Email"),
                    notification_interval_types = db.notification_interval_types.Single(x => x.Name == interval),
                    days_of_the_month = interval == "Monthly" ? db.days_of_the_month.Single(x => x.Day == 1) : null,
                    RecipientTo = recipients, Subject = "$notificationIntervalType $jobName", Body = "$agentName: $jobStatus"
                };
                // Each action matches one job status and one agent.
                action.jobStatuses.Add(db.job_status.Single(x => x.Status == status));
                action.agents.Add(db.agents.Single(x => x.AgentId == agent.AgentId));
                db.actions.Add(action);
                // Saving assigns the ActionId returned below.
                db.SaveChanges();
                return action.ActionId;
            };
            // A Daily action at 06:00 created at 14:37 two days ago: its window ends yesterday at 06:00.
            var dailyActionId = DailyActionId = addAction("Daily", "ops@127.0.0.1", JobStatusMapper.Successful, agentA, now.Date.AddDays(-2).AddMinutes(14 * 60 + 37));
            // Sets 06:00 as the time of day after the row is saved.
            db.actions.Find(dailyActionId).NotificationTime = now.Date.AddHours(6);
            db.SaveChanges();
            // Two recipients share one message, since the test expects the "Weekly weekly" subject
            // only once.
            addAction("Weekly", "ops@127.0.0.1;lead@127.0.0.1", JobStatusMapper.Warning, agentA, now.AddDays(-8));
            addAction("Monthly", "ops@127.0.0.1", JobStatusMapper.Stopped, agentA, monthlyLastRun);
            addAction("Immediate", "ops@127.0.0.1", JobStatusMapper.Failed, agentB, now.AddHours(-1));
            // Matches the same job but has no recipients, giving the one stored notification that
            // is never sent.
            addAction("Immediate", string.Empty, JobStatusMapper.Failed, agentB, now.AddHours(-1));

            // An e-mail an earlier run could not send.
            ManagementServer.Service.BLL.Notification.Add(db, new EmailMessage("ops@127.0.0.1", "earlier unsent", "body", false),
                db.actions.Single(x => x.ActionId == dailyActionId), new JobHistory { JobId = JobIds["c4"] }, null);
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port; stopping the listener releases it so smtpd
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForPort(int port)
        {
            // 100 tries 100 ms apart, about ten seconds, before TimeoutException.
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }

            throw new TimeoutException("smtpd did not start");
        }
    }

    /// <summary>
    /// xUnit builds one ScheduledTaskRun for the whole class, so the task runs once and the tests
    /// only read its results.
    /// </summary>
    public class ScheduledTaskTests : IClassFixture<ScheduledTaskRun>
    {
        private readonly ScheduledTaskRun run;

        public ScheduledTaskTests(ScheduledTaskRun run)
        {
            this.run = run;
        }

        [Fact]
        public void Run_SendsDueNotificationsStoresThemAndRetriesUnsentOnes()
        {
            Assert.Equal(0, run.ExitCode);
            // Ordinal order makes the check independent of send order; "earlier unsent" sorts last
            // because lowercase letters follow uppercase.
            Assert.Equal(new[] { "Daily daily", "Immediate immediate", "Monthly monthly", "Weekly weekly", "earlier unsent" }, run.ReceivedSubjects.OrderBy(x => x, StringComparer.Ordinal).ToArray());
            using (var db = run.Open())
            {
                var notifications = db.notifications.AsNoTracking().ToList();
                // Six notifications: one each for the daily, weekly and monthly actions, two for
                // the immediate ones, and the earlier unsent one.
                Assert.Equal(6, notifications.Count);
                // The action with no recipients sent nothing; its notification stays unsent.
                var unsent = Assert.Single(notifications, x => x.SentDateTime == null);
                Assert.Equal(string.Empty, unsent.RecipientTo);
            }
        }

        [Fact]
        public void Run_DailyWindowEndsAtTheNotificationTimeOfDayAfterTheLastRunsDate()
        {
            using (var db = run.Open())
            {
                // Midnight today minus one day plus six hours is 06:00 yesterday, the
                // NotificationTime on the day after the 14:37 last run two days ago.
                Assert.Equal(run.SeededAt.Date.AddDays(-1).AddHours(6), db.actions.Find(run.DailyActionId).LastRunDateTime);
            }
        }

        [Fact]
        public void Run_GroomsOldAndExcessJobHistoriesPerAgent()
        {
            using (var db = run.Open())
            {
                var remaining = db.job_history.AsNoTracking().Select(x => x.JobId).ToList();
                // Everything but "old", removed for age, and "c0", removed as agent C's excess
                // job.
                var expected = new[] { "daily", "weekly", "monthly", "immediate", "c1", "c2", "c3", "c4" }.Select(x => run.JobIds[x]);
                Assert.Equal(expected.OrderBy(x => x), remaining.OrderBy(x => x));
            }
        }
    }
}
