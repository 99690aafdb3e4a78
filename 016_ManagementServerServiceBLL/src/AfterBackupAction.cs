/*
 * Lists what runs after a backup finishes; JSON carries the member name rather than the byte
 * value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Service.BLL
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AfterBackupAction : byte
    {
        None = 0,
        Shutdown,
        Restart,
    }
}
