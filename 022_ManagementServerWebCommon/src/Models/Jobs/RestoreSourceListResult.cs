/*
 * One browsable item in a restore source listing, with its name, path and source type. Size and
 * modification time are omitted from the JSON when null.
 */
using Newtonsoft.Json;
using System;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class RestoreSourceListResult
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public BackupSourceType Type { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? SizeInBytes { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Modified { get; set; }
    }
}
