/*
 * Checks that ActionRepository.AddAction stores a notification action with its links to a group,
 * an agent and a job status. The interval type and the day of the week are given by name and read
 * back by name. The action is then read through a second context on the same SQLite file, so the
 * links must come from the database rather than from objects the first context still tracks.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Mapping;
using ManagementServer.Service.BLL.Repository;
using Xunit;

namespace ManagementServer.Service.BLL.Tests
{
    public class ActionRepositoryTests
    {
        [Fact]
        public void ActionForAGroupAnAgentAndAJobStatus_IsAddedAndReadBackWithItsLinksAndLookupNames()
        {
            using (var db = TestDatabase.Create())
            {
                var group = db.groups.First();
                // The agent is saved first so that it has a generated AgentId the action can link
                // to.
                var agent = new agent { AgentGuid = Guid.NewGuid(), MachineName = "pc1", FriendlyName = "pc1", GroupId = group.GroupId, OSName = "Windows" };
                db.agents.Add(agent);
                db.SaveChanges();
                var failed = db.job_status.Single(x => x.Status == "Failed");

                var added = new ActionRepository(db, MapperFactory.Create().Instance, new UserRepository(db, null, null)).AddAction("admin", new Action
                {
                    ActionTypeName = "Send Email", NotificationIntervalTypeName = "Weekly", NotificationDayOfTheWeekName = "Monday", RecipientTo = "ops@127.0.0.1", Subject = "s", Body = "b",
                    Groups = new[] { new Group { GroupId = group.GroupId } }, Agents = new[] { new Agent { AgentId = agent.AgentId } }, JobStatuses = new[] { new BackupStatus { JobStatusId = failed.JobStatusId } }
                });

                // A fresh context tracks nothing, so Get has to load the action and every link
                // from the file.
                using (var reread = new ManagementServerDatabase(new SQLiteConnection(db.Database.Connection.ConnectionString)))
                {
                    var action = new ActionRepository(reread, MapperFactory.Create().Instance, new UserRepository(reread, null, null)).Get(added.ActionId);
                    Assert.Equal(new[] { "Weekly", "Monday" }, new[] { action.NotificationIntervalTypeName, action.NotificationDayOfTheWeekName });
                    Assert.Equal(group.GroupName, action.Groups.Single().GroupName);
                    // The agent's OSName column comes back through the mapper as
                    // OperatingSystemName.
                    Assert.Equal("Windows", action.Agents.Single().OperatingSystemName);
                    Assert.Equal("Failed", action.JobStatuses.Single().Status);
                }
            }
        }
    }
}
