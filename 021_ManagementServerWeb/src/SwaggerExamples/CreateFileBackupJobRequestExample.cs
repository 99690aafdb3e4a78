/*
 * Builds an example request body for creating a file backup job by reusing the update-job example.
 * The constructor passes every option to the base class, and serialization leaves out the OData
 * context and the job id.
 */
using System;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using Newtonsoft.Json;
using NJsonSchema.Converters;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// Maps this discriminator value to this subtype for NJsonSchema's inheritance handling.
    /// </summary>
    [JsonInheritance("#Jobs.FileBackupJob", typeof(CreateFileBackupJobRequestExample))]
    public class CreateFileBackupJobRequestExample : UpdateFileBackupJobRequestExample
    {
        /// <summary>
        /// The device type arrives as an int, defaulting to the System constant, and is cast to
        /// DeviceType before it reaches the base; every other argument passes through unchanged.
        /// </summary>
        public CreateFileBackupJobRequestExample(
            string applicationBaseUrl,
            ScheduleType scheduleType = ScheduleType.Daily,
            DateTime? scheduleStartDateTime = null,
            bool runAsLoggedInUser = true,
            bool withFilters = false,
            bool sendEmailNotification = false,
            bool customEmailServer = false,
            bool emailAuthentication = false,
            bool withCustomCommands = false,
            bool withEncryption = false,
            bool withNetworkCredentials = false,
            int destinationDeviceType = ManagementServer.Common.DeviceTypes.System,
            RetentionTypes? retentionType = null)
            : base(applicationBaseUrl, scheduleType, scheduleStartDateTime, runAsLoggedInUser, withFilters, sendEmailNotification, customEmailServer, emailAuthentication, withCustomCommands, withEncryption, withNetworkCredentials, (DeviceType)destinationDeviceType, retentionType)
        {
        }

        /// <summary>
        /// The override keeps the internal setter and only adds JsonIgnore, so the OData context
        /// does not appear in the serialized example.
        /// </summary>
        [JsonIgnore]
        public override string ODataContext { get; internal set; }

        /// <summary>
        /// JobId can still be set on the object but never appears in the example JSON.
        /// </summary>
        [JsonIgnore]
        public long JobId { get; set; }
    }
}
