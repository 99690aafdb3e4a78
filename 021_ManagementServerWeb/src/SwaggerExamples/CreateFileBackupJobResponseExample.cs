/*
 * Builds a fully populated file backup job that serves as a sample API response, with constructor
 * flags choosing which variant of each nested setting is filled in. The constructor fills fixed
 * identity and source selections, then picks a schedule, a retention, the run-as, filter and email
 * settings, and a destination through switch expressions and ternaries. The Settings object is
 * created first and then adjusted by the optional flags and by the destination type. The base URL
 * passed in is used only for the OData context string.
 */
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using Newtonsoft.Json;
using NJsonSchema.Converters;
using System;
using System.Linq;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Registers this type under the discriminator value "#Jobs.FileBackupJob" with NJsonSchema's
    /// inheritance converter, so the example serializes under the same type name as a
    /// FileBackupJob.
    /// </summary>
    [JsonInheritance("#Jobs.FileBackupJob", typeof(CreateFileBackupJobResponseExample))]
    public class CreateFileBackupJobResponseExample : FileBackupJob
    {
        /// <summary>
        /// relativeDateTime is read with .Value for every schedule except None and for the filter
        /// dates, so a null value throws InvalidOperationException there; the defaults (OneTime,
        /// null) therefore need an explicit date.
        /// </summary>
        public CreateFileBackupJobResponseExample(string applicationBaseUrl, ScheduleType scheduleType = ScheduleType.OneTime, DateTime? relativeDateTime = null, bool runAsLoggedInUser = true, bool noFilters = false, bool withFilters = false, bool sendEmailNotification = false, bool customEmailServer = false, bool emailAuthentication = false, bool withCustomCommands = false, bool withEncryption = false, bool withNetworkCredentials = false, int destinationDeviceType = ManagementServer.Common.DeviceTypes.System, RetentionTypes? retentionType = null)
        {
            // 5 * 1024 * 1024 = 5,242,880 bytes, used as the upper size bound in the detailed
            // filters.
            const int maximumSizeInBytes = 5 * 1024 * 1024;

            // A trailing slash in applicationBaseUrl would produce a double slash here, because
            // the separator is added unconditionally.
            ODataContext = $"{applicationBaseUrl}/api/$metadata#Jobs/Jobs.FileBackupJob/$entity";
            JobId = 1;
            JobName = "job name";
            Selections = new[]
            {
                new BackupSourceSelection
                {
                    // The third selection lies inside the second folder and carries '-' where the
                    // first two carry '+'.
                    Path = @"C:\file to backup.txt",
                    Type = '+'
                },
                new BackupSourceSelection
                {
                    Path = @"C:\folder to backup",
                    Type = '+'
                },
                new BackupSourceSelection
                {
                    Path = @"C:\folder to backup\file to exclude.txt",
                    Type = '-'
                }
            };

            // Every schedule gets interval 1 and a one-minute maximum runtime; any ScheduleType
            // not listed throws NotImplementedException naming the value.
            this.Schedule = scheduleType switch
            {
                ScheduleType.None => (Schedule)new NoSchedule(),
                ScheduleType.OneTime => new OneTimeSchedule { StartDateTime = relativeDateTime.Value, MaximumRuntimeInMinutes = 1 },
                ScheduleType.Minute => new MinuteSchedule { StartDateTime = relativeDateTime.Value, IntervalInMinutes = 1, IntervalInSeconds = 1, MaximumRuntimeInMinutes = 1 },
                ScheduleType.Hourly => new HourlySchedule { StartDateTime = relativeDateTime.Value, IntervalInHours = 1, MaximumRuntimeInMinutes = 1 },
                ScheduleType.Daily => new DailySchedule { StartDateTime = relativeDateTime.Value, DaysOfTheWeek = (DaysOfWeek)Enum.GetValues(typeof(DaysOfWeek)).Cast<int>().Sum(), IntervalInDays = 1, MaximumRuntimeInMinutes = 1 },
                ScheduleType.Weekly => new WeeklySchedule { StartDateTime = relativeDateTime.Value, IntervalInWeeks = 1, MaximumRuntimeInMinutes = 1 },
                ScheduleType.Monthly => new MonthlySchedule { StartDateTime = relativeDateTime.Value, DayOfMonth = 1, IntervalInMonths = 1, MaximumRuntimeInMinutes = 1 },
                _ => throw new NotImplementedException($"{scheduleType}")
            };

            // Computed for every call, so an unlisted retention type throws even when the
            // destination later discards it; null means infinite retention.
            Retention retentionSettings = retentionType switch
            {
                RetentionTypes.RetentionWithDays => (Retention)new RetentionWithDays { Period = 1 },
                RetentionTypes.RetentionWithMonths => new RetentionWithMonths { Period = 1 },
                RetentionTypes.RetentionWithYears => new RetentionWithYears { Period = 1 },
                null => new InfiniteRetention(),
                _ => throw new NotImplementedException()
            };

            // noFilters takes precedence over withFilters, and with both false an empty Filters
            // object is used. The created, modified and accessed windows reach back 90, 60 and 30
            // days and all end at relativeDateTime.
            Settings = new BackupSettings
            {
                RunAs = runAsLoggedInUser ? (RunAs)new RunAsLoggedInUser() : (RunAs)new RunAsUser { UserName = @"domain1\user1" },
                Filters = noFilters ? (BaseFilters)new NoFilters() :
                          withFilters ? new Web.Common.Models.Jobs.Settings.Filters
                          {
                              IncludeFiles = "*.*",
                              ExcludeFiles = "*.exe;*.dll",
                              IncludeFilesMinimumCreatedDateTime = relativeDateTime.Value.AddDays(-90),
                              IncludeFilesMaximumCreatedDateTime = relativeDateTime.Value,
                              IncludeFilesMinimumModifiedDateTime = relativeDateTime.Value.AddDays(-60),
                              IncludeFilesMaximumModifiedDateTime = relativeDateTime.Value,
                              IncludeFilesMinimumAccessedDateTime = relativeDateTime.Value.AddDays(-30),
                              IncludeFilesMaximumAccessedDateTime = relativeDateTime.Value,
                              IncludeFilesMinimumSizeInBytes = 0,
                              IncludeFilesMaximumSizeInBytes = maximumSizeInBytes,
                              ExcludeFileAttributes = (FileAttributes)Enum.GetValues(typeof(FileAttributes)).Cast<int>().Sum()
                          }
                          : new Web.Common.Models.Jobs.Settings.Filters(),
                Email = sendEmailNotification ? (BaseEmailSettings)
                        new SendEmailNotifications
                        {
                            // customEmailServer and emailAuthentication have no effect unless
                            // sendEmailNotification is true, and emailAuthentication is ignored
                            // when customEmailServer is false.
                            AttachLogFiles = true,
                            To = "noreply@company.example",
                            CC = "noreply@company.example",
                            Subject = "My Email Subject",
                            EmailServer = customEmailServer ? (EmailServer)new CustomEmailServer 
                            {
                                SenderName = "Sender name",
                                SenderEmail = "noreply@company.example",
                                Address = "localhost",
                                Port = 25,
                                SSL = true,
                                MaximumNumberOfRetries = 1,
                                TimeoutInSeconds = 5,
                                Authentication = emailAuthentication ? (EmailServerAuthentication)new Authentication { UserName = "admin" } : new NoAuthentication()
                            } : new ObnoLorEmailServer()
                        } : new NoEmailNotifications(),
                Retention = destinationDeviceType switch
                {
                    ManagementServer.Common.DeviceTypes.AmazonS3Compatible => retentionSettings,
                    _ => new InfiniteRetention()
                },
                NotificationCondition = SendNotification.Always
            };

            // These optional flags run after Settings is assigned, because they write into that
            // object.
            if(withCustomCommands)
            {
                Settings.CommandToRunBeforeBackup = @"C:\Program to run before the backup.exe";
                Settings.CommandToRunAfterBackup = @"C:\Program to run after the backup.exe";
            }

            if(withEncryption)
            {
                Settings.Encryption = EncryptionType.AES256;
            }

            if (withNetworkCredentials)
            {
                Settings.NetworkCredentialsDomainUserName = @"domain1\user1";
            }

            // Only System and AmazonS3Compatible are supported; any other device type throws here,
            // after Settings has already been built.
            Destination = destinationDeviceType switch
            {
                ManagementServer.Common.DeviceTypes.System => new DestinationDevice
                {
                    Path = @"C:\My Backups",
                    MediaName = "My Media Name",
                    SessionName = "My Session Name"
                },
                ManagementServer.Common.DeviceTypes.AmazonS3Compatible => new DestinationDevice
                {
                    Path = "My Amazon S3 compatible device",
                    SessionName = "My Session Name"
                },
                _ => throw new NotImplementedException($"{destinationDeviceType}")
            };

            // An Amazon S3 compatible destination also forces full verification, backing up empty
            // folders and the Volume Shadow Copy option, whatever flags were passed.
            if (destinationDeviceType == ManagementServer.Common.DeviceTypes.AmazonS3Compatible)
            {
                Settings.Verification = BackupVerifyMode.Full;
                Settings.BackupEmptyFolders = true;
                Settings.BackupOpenFilesUsingVolumeShadowCopyService = true;
            }
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }

        /// <summary>
        /// Excluded from JSON, so it never appears in the example output.
        /// </summary>
        [JsonIgnore]
        public long? RunningJobId { get; set; }
        
        /// <summary>
        /// Excluded from JSON like RunningJobId.
        /// </summary>
        [JsonIgnore]
        public string ScriptFilePath { get; set; }
    }
}
