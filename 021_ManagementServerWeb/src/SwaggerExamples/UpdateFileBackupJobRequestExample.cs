/*
 * Builds the request-body example for updating a file backup job. It reuses the create-response
 * example as its base and then overwrites settings sections according to the constructor flags.
 * JsonInheritance registers the type under the "#Jobs.FileBackupJob" discriminator. RunningJobId
 * and ScriptFilePath are marked JsonIgnore and stay out of the serialized example.
 */
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using NJsonSchema.Converters;
using Newtonsoft.Json;
using System;
using DeviceType = ManagementServer.Web.Common.Models.Jobs.Settings.DeviceType;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    ///  Update file backup job request swagger example.
    /// </summary>
    [JsonInheritance("#Jobs.FileBackupJob", typeof(UpdateFileBackupJobRequestExample))]
    public class UpdateFileBackupJobRequestExample : CreateFileBackupJobResponseExample
    {
        /// <summary>
        /// The destination device type reaches the base twice: once as a bool that is true only for
        /// CloudStorage, and once cast to int.
        /// </summary>
        public UpdateFileBackupJobRequestExample(string applicationBaseUrl, ScheduleType scheduleType = ScheduleType.Daily, DateTime? scheduleStartDateTime = null, bool runAsLoggedInUser = true, bool withFilters = false, bool sendEmailNotification = false, bool customEmailServer = false, bool emailAuthentication = false, bool withCustomCommands = false, bool withEncryption = false, bool withNetworkCredentials = false, DeviceType destinationDeviceType = DeviceType.NetworkSharedFolder, RetentionTypes? retentionType = null) : base(applicationBaseUrl, scheduleType, scheduleStartDateTime, runAsLoggedInUser, destinationDeviceType == DeviceType.CloudStorage, withFilters, sendEmailNotification, customEmailServer, emailAuthentication, withCustomCommands, withEncryption, withNetworkCredentials, (int)destinationDeviceType, retentionType)
        {
            // The null-forgiving operator assumes the base constructor has already set Settings.
            // With the default runAsLoggedInUser of true, the logged-in-user variant is chosen.
            Settings!.RunAs = !runAsLoggedInUser ? new RunAsUser() { UserName = @"domain1\user1", Password = "test12345" } : new RunAsLoggedInUser();
            // Three outcomes are possible: no notifications when sendEmailNotification is false, a
            // custom server (with Authentication or NoAuthentication), or the other server type.
            // When notifications are off, customEmailServer and emailAuthentication have no
            // effect.
            Settings!.Email = sendEmailNotification ? new SendEmailNotifications() { AttachLogFiles = true, To = "noreply@mailhost.example", CC = "noreply@mailhost.example", Subject = "My Email Subject", EmailServer = customEmailServer ? new CustomEmailServer() { SenderName = "Sender name", SenderEmail = "noreply@mailhost.example", Address = "localhost", Port = 25, SSL = true, MaximumNumberOfRetries = 1, TimeoutInSeconds = 5, Authentication = emailAuthentication ? new Authentication() { UserName = "admin", Password = "admin" } : new NoAuthentication() } : new ObnoLorEmailServer() } : new NoEmailNotifications();
            // Set unconditionally, whatever the email choice above.
            Settings!.NotificationCondition = SendNotification.WhenLogContainsErrors;
            // When the flag is false, the value left by the base constructor is kept.
            if (withEncryption) { Settings.EncryptionKey = "password12345"; }
            // As above, the base value stays when the flag is false.
            if (withNetworkCredentials) { Settings.NetworkCredentialsPassword = "password12345"; }
            // Retention is null unless the destination is CloudStorage. A null or unmatched
            // retentionType falls to InfiniteRetention; CloudStorage with RetentionWithMonths
            // gives RetentionWithMonths with Period 1.
            Settings.Retention = destinationDeviceType != DeviceType.CloudStorage ? null : retentionType switch { RetentionTypes.RetentionWithDays => new RetentionWithDays() { Period = 1 }, RetentionTypes.RetentionWithMonths => new RetentionWithMonths() { Period = 1 }, RetentionTypes.RetentionWithYears => new RetentionWithYears() { Period = 1 }, _ => new InfiniteRetention(), };
        }

        /// <summary>
        /// Running job id. Available when the job is currently running.
        /// </summary>
        [JsonIgnore]
        public long? RunningJobId { get; set; }

        /// <summary>
        /// Script run file path.
        /// </summary>
        [JsonIgnore]
        public string? ScriptFilePath { get; set; }
    }
}
