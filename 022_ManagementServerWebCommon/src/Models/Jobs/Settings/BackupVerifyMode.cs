/*
 * How much verification to do, stored in a byte and named in JSON. None is 0, the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BackupVerifyMode : byte
    {
        None,
        Quick,
        Full
    }
}
