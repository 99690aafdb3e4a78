/*
 * Tests how JobHistoryRepository removes job history. GroomJobHistory runs with excess-log
 * deletion on, a limit of two jobs per agent, and age-based deletion off. Of four jobs, the two
 * oldest are over the limit, and only the one whose notification was already sent may go, taking
 * that notification with it. A second test deletes one job and then the agent, each through its
 * own fresh context, and expects every job and notification to be gone.
 */
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using Xunit;

namespace ManagementServer.Service.BLL.Tests
{
    public class JobHistoryRepositoryTests
    {
        [Fact]
        public void GroomJobHistory_DeletesExcessJobsButKeepsJobsWithUnsentNotifications()
        {
            using (var db = TestDatabase.Create())
            {
                // The settings are changed on tracked rows and saved with the agent and jobs
                // below, so the repository reads them from the database.
                db.application_settings.Single(x => x.SettingName == "EnableDeleteAgentExcessLogs").SettingValue = "true";
                db.application_settings.Single(x => x.SettingName == "MaximumLogNumberPerAgent").SettingValue = "2";
                db.application_settings.Single(x => x.SettingName == "EnableDeleteOldLogs").SettingValue = "false";
                var agent = new agent { AgentGuid = Guid.NewGuid(), MachineName = "pc1", FriendlyName = "pc1", GroupId = db.groups.First().GroupId };
                db.agents.Add(agent);
                for (var i = 0; i < 4; i++)
                {
                    // Start times run from i - 4 hours, so job0 began four hours ago and is the
                    // oldest, and job3 began one hour ago and is the newest.
                    db.job_history.Add(new job_history { agent = agent, JobName = "job" + i, StartDateTime = DateTime.UtcNow.AddHours(i - 4) });
                }

                db.SaveChanges();
                var jobIds = db.job_history.OrderBy(x => x.JobId).Select(x => x.JobId).ToList();
                var adminId = db.users.Single(x => x.UserName == "admin").UserId;
                // The action needs a user, a creator, a modifier, an action type and an interval
                // type; the first seeded row of each lookup is enough.
                var action = new action { UserId = adminId, CreatedBy = adminId, ModifiedBy = adminId, ActionTypeId = db.action_types.First().ActionTypeId,
                    NotificationIntervalTypeId = db.notification_interval_types.First().NotificationIntervalTypeId, RecipientTo = "a@127.0.0.1" };
                // The notification for jobIds[0] has no SentDateTime, so it counts as unsent. The
                // one for jobIds[1] below has been sent.
                db.notifications.Add(new notification { JobId = jobIds[0], action = action, RecipientTo = "a@127.0.0.1", Subject = "s", Body = "b" });
                db.notifications.Add(new notification { JobId = jobIds[1], action = action, RecipientTo = "a@127.0.0.1", Subject = "s", Body = "b", SentDateTime = DateTime.UtcNow });
                db.SaveChanges();

                new JobHistoryRepository(db, new ApplicationSettingsRepository(db), null).GroomJobHistory(agent.AgentGuid);

                // The two newest stay; of the two older ones only the one whose notification is unsent stays.
                Assert.Equal(new[] { jobIds[0], jobIds[2], jobIds[3] }, db.job_history.AsNoTracking().OrderBy(x => x.JobId).Select(x => x.JobId).ToArray());
                // The sent notification for jobIds[1] was removed with its job, while the unsent
                // one for jobIds[0] remains.
                Assert.Equal(new[] { jobIds[0] }, db.notifications.AsNoTracking().Select(x => x.JobId).ToArray());
            }
        }

        [Fact]
        public void AgentAndJobHistoryWithNotificationsAreDeleted()
        {
            using (var db = TestDatabase.Create())
            {
                var adminId = db.users.Single(x => x.UserName == "admin").UserId;
                var action = new action { UserId = adminId, CreatedBy = adminId, ModifiedBy = adminId, ActionTypeId = db.action_types.First().ActionTypeId,
                    NotificationIntervalTypeId = db.notification_interval_types.First().NotificationIntervalTypeId, RecipientTo = "a@127.0.0.1" };
                var agent = new agent { AgentGuid = Guid.NewGuid(), MachineName = "pc1", FriendlyName = "pc1", GroupId = db.groups.First().GroupId };
                for (var i = 0; i < 2; i++)
                {
                    // DbSet.Add returns the entity, so the notification can link to the job before
                    // either has an id. The agent and action are inserted through these navigation
                    // links.
                    var job = db.job_history.Add(new job_history { agent = agent, JobName = "job" + i, StartDateTime = DateTime.UtcNow });
                    db.notifications.Add(new notification { job = job, action = action, RecipientTo = "a@127.0.0.1", Subject = "s", Body = "b", SentDateTime = DateTime.UtcNow });
                }

                db.SaveChanges();
                // Each on a new context, as a web request has (notifications.JobId is ON DELETE NO ACTION).
                using (var request = new ManagementServerDatabase(new SQLiteConnection(db.Database.Connection.ConnectionString)))
                {
                    // The job id comes from the original context db, while the delete runs on the
                    // fresh one.
                    new JobHistoryRepository(request, new ApplicationSettingsRepository(request), null).DeleteJobHistory(agent.AgentId, db.job_history.First().JobId);
                }

                using (var request = new ManagementServerDatabase(new SQLiteConnection(db.Database.Connection.ConnectionString)))
                {
                    // DeleteById reports true, and the checks below show that it also removed the
                    // remaining job and its notification.
                    Assert.True(new AgentRepository(request, null).DeleteById(agent.AgentId));
                }

                // AsNoTracking reads the file, because db still holds the deleted jobs and
                // notifications in memory.
                Assert.Empty(db.job_history.AsNoTracking().ToList());
                Assert.Empty(db.notifications.AsNoTracking().ToList());
            }
        }
    }
}
