/*
 * How restore media is grouped: by category, by volume or by backup set. It is written to JSON by
 * name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Web.Common.Models.Jobs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RestoreMediaType
    {
        Category,
        Volume,
        BackupSet
    }
}
