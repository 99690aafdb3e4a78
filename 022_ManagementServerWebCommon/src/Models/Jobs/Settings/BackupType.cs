/*
 * Backup strategy, stored in a byte and named in JSON. Full is 0, the default value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BackupType : byte
    {
        Full,
        Incremental,
        Differential,
        Snapshot
    }
}
