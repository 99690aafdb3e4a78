/*
 * What happens after a backup: nothing, shut down or restart. It is stored in a byte and written
 * to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AfterBackupAction : byte
    {
        None,
        Shutdown,
        Restart
    }
}
