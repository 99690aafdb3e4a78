/*
 * Kinds of backup source, written to JSON as member names by Newtonsoft. Only PluginFolder has a
 * display name, which adds a space.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BackupSourceType
    {
        File,
        Folder,
        [Display(Name = "Plugin Folder")]
        PluginFolder,
        Plugin,
        System,
        Volume,
        NetworkShare,
        PhysicalDrive
    }
}
