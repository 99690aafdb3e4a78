/*
 * How a backup is verified (none, quick or full); JSON uses the member names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Service.BLL
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BackupVerifyMode : byte
    {
        None = 0,
        Quick,
        Full,
    }
}
