/*
 * How a backup writes its data, written to JSON as the member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Web.Common.Models.Jobs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BackupWriteMode
    {
        Append,
        Overwrite,
        Automatic,
        Synthetic
    }
}
