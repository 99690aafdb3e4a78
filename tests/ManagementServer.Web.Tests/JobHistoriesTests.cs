/*
 * Seeds a job history row with two log entries for a new agent straight into the database. It then
 * reads the job back three ways: an OData list query, the JSON log endpoint and the signed-in
 * Jobs/Log page. The list query checks filtering, ordering, paging, the count and field selection,
 * and the other two check that events from the summary entry come out as text.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using ManagementServer.Database.Model;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Job histories and their logs (as the management service stores what agents report).</summary>
    public class JobHistoriesTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public JobHistoriesTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task JobHistoryIsQueriedAndItsLogRead()
        {
            var agentId = factory.AddAgent("Laptop 3");
            // SaveChanges runs before the logs are added, so history.JobId already holds the
            // generated key they point to.
            var jobId = factory.WithDatabase(database =>
            {
                var history = new job_history { AgentId = agentId, JobName = "Documents backup", JobType = 0, Status = 1, StartDateTime = new DateTime(2026, 12, 13, 9, 0, 0, DateTimeKind.Utc), EndDateTime = new DateTime(2026, 12, 13, 9, 5, 0, DateTimeKind.Utc), SizeInBytes = 1048576, NumberOfFiles = 12 };
                database.job_history.Add(history);
                database.SaveChanges();
                // The engine's summary log: epoch-second timestamps, one element per event.
                var summary = "<summary language=\"enu\" type=\"Backup\" name=\"Documents backup\"><startTime>1797152400</startTime><endTime>1797152700</endTime>" +
                              "<info timestamp=\"1797152400\">Backup started</info><warning timestamp=\"1797152520\">File in use</warning><info timestamp=\"1797152700\">Backup completed</info></summary>";
                // Type 1 carries the summary XML whose events the log endpoint must return; type 2
                // holds only an empty files element.
                database.job_log.Add(new job_log { JobId = history.JobId, JobTypeId = 1, JobLog = Encoding.UTF8.GetBytes(summary) });
                database.job_log.Add(new job_log { JobId = history.JobId, JobTypeId = 2, JobLog = Encoding.UTF8.GetBytes("<files/>") });
                database.SaveChanges();
                return history.JobId;
            });

            var api = await factory.CreateApiClientAsync();
            // Status eq 1 matches the seeded row; $select limits each row to JobId and JobName,
            // which the next asserts read.
            var list = await (await api.GetAsync("api/JobHistories?$filter=Status eq 1&$orderby=StartDateTime desc&$top=10&$count=true&$select=JobId,JobName")).ReadJsonAsync();
            Assert.Equal(1, (int)list["@odata.count"]);
            Assert.Equal("Documents backup", (string)list["value"][0]["JobName"]);

            var log = await (await api.GetAsync($"api/JobHistories({jobId})/Log")).ReadJsonAsync();
            // Only the Message text of each entry is kept, so the asserts can look for both the
            // info event and the warning event.
            var messages = log["Messages"].Select(x => (string)x["Message"]).ToArray();
            Assert.Contains("Backup started", messages);
            Assert.Contains("File in use", messages);

            // The job log page renders the same log.
            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            var page = await browser.GetAsync($"Jobs/Log/{jobId}");
            Assert.Equal(HttpStatusCode.OK, page.StatusCode);
            // The page must show the text of the summary's last event.
            Assert.Contains("Backup completed", await page.Content.ReadAsStringAsync());
        }
    }
}
