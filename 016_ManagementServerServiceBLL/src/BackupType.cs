/*
 * Backup kinds stored as a byte from 0 to 4 and written to JSON by name, such as "Incremental".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Service.BLL
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BackupType : byte
    {
        Full = 0,
        Incremental,
        Differential,
        Snapshot,
        Sysvol,
    }
}
