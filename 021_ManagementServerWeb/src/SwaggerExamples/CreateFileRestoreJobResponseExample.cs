/*
 * Builds a sample file restore job for API documentation. The constructor fills the OData context,
 * a single selected file, backup-set media and default restore settings. JobName, RunningJobId and
 * ScriptFilePath are excluded from JSON.
 */
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using Newtonsoft.Json;
using System;

namespace ManagementServer.Web.SwaggerExamples
{
    public class CreateFileRestoreJobResponseExample : FileRestoreJob
    {
        public CreateFileRestoreJobResponseExample(string applicationBaseUrl)
        {
            ODataContext = $"{applicationBaseUrl}/api/$metadata#Jobs/Jobs.FileRestoreJob/$entity";
            JobId = 0;
            Selections = new[]
            {
                new BackupSourceSelection
                {
                    Path = @"C:\file to backup.txt",
                    Type = '+'
                }
            };
            // The media name, device location and session name match those of the backup example's
            // destination for device type 4.
            Media = new RestoreMedia
            {
                Type = RestoreMediaType.BackupSet,
                Media = "My Media Name",
                DeviceLocation = @"C:\My Backups"
            };
            SessionName = "My Session Name";
            Settings = new RestoreSettings();
        }

        /// <summary>
        /// Virtual so that the request example can override it with JsonIgnore and drop the context
        /// from its JSON.
        /// </summary>
        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }

        [JsonIgnore]
        public string JobName { get; set; }

        [JsonIgnore]
        public long? RunningJobId { get; set; }
        
        [JsonIgnore]
        public string ScriptFilePath { get; set; }
    }
}
