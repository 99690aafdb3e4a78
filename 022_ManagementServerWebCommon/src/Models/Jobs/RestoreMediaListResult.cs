/*
 * One entry in a restore-media listing. Creation time, file and byte totals, and device location
 * are nullable and left out of the JSON when null. Media, Type and Encrypted are always written,
 * with Encrypted defaulting to false.
 */
using Newtonsoft.Json;
using System;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class RestoreMediaListResult
    {
        public string Media { get; set; }
        public RestoreMediaType Type { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CreatedOn { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? TotalFiles { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? TotalBytes { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string DeviceLocation { get; set; }
        public bool Encrypted { get; set; }
    }
}
