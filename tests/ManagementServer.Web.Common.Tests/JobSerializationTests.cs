/*
 * Serializes a FileBackupJob through the base Job type with Newtonsoft.Json. The job, its schedule
 * and its email server must each carry an "@odata.type" naming their concrete type. Deserializing
 * the text as Job must then rebuild every polymorphic member as the right subclass with its
 * values: the run-as user, filters, email notifications with a custom server and no
 * authentication, and retention by days.
 */
using System;
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ManagementServer.Web.Common.Tests
{
    public class JobSerializationTests
    {
        [Fact]
        public void FileBackupJobRoundTripsThroughItsODataTypes()
        {
            // Declaring the variable as Job makes both directions go through the base type, as
            // they would for a caller holding any job.
            Job job = new FileBackupJob
            {
                JobName = "Documents",
                Selections = new List<BackupSourceSelection> { new BackupSourceSelection { Path = @"C:\Documents", Type = '+' } },
                Destination = new DestinationDevice { Path = @"D:\Backups", MediaName = "Media", SessionName = "Session" },
                Schedule = new DailySchedule { StartDateTime = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), IntervalInDays = 2, DaysOfTheWeek = DaysOfWeek.Monday },
                Settings = new BackupSettings
                {
                    Encryption = EncryptionType.AES256,
                    RunAs = new RunAsUser { UserName = @"domain\user" },
                    Filters = new NoFilters(),
                    Email = new SendEmailNotifications { To = "ops@company.example", EmailServer = new CustomEmailServer { Address = "127.0.0.1", Port = 25, Authentication = new NoAuthentication() } },
                    Retention = new RetentionWithDays { Period = 7 }
                }
            };

            // Parsing into a JObject lets the test read the type annotations by key at each level
            // of nesting.
            var json = JObject.Parse(JsonConvert.SerializeObject(job));
            Assert.Equal("#Jobs.FileBackupJob", (string)json["@odata.type"]);
            Assert.Equal("#Schedules.DailySchedule", (string)json["Schedule"]["@odata.type"]);
            Assert.Equal("#EmailServer.CustomEmailServer", (string)json["Settings"]["Email"]["EmailServer"]["@odata.type"]);

            // Only the "@odata.type" values say which subclass to build, so each IsType below
            // checks that they were honoured.
            var read = Assert.IsType<FileBackupJob>(JsonConvert.DeserializeObject<Job>(json.ToString()));
            Assert.Equal(@"C:\Documents", Assert.Single(read.Selections).Path);
            Assert.Equal("Media", read.Destination.MediaName);
            // DaysOfTheWeek exists only on DailySchedule, so the schedule is cast before its value
            // is compared.
            Assert.Equal(DaysOfWeek.Monday, Assert.IsType<DailySchedule>(read.Schedule).DaysOfTheWeek);
            Assert.Equal(EncryptionType.AES256, read.Settings.Encryption);
            Assert.Equal(@"domain\user", Assert.IsType<RunAsUser>(read.Settings.RunAs).UserName);
            Assert.IsType<NoFilters>(read.Settings.Filters);
            var email = Assert.IsType<SendEmailNotifications>(read.Settings.Email);
            Assert.IsType<NoAuthentication>(Assert.IsType<CustomEmailServer>(email.EmailServer).Authentication);
            Assert.Equal(7, Assert.IsType<RetentionWithDays>(read.Settings.Retention).Period);
        }
    }
}
