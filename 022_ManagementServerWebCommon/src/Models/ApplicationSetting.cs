/*
 * A named application setting whose value is stored as a string and keyed by SettingId.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class ApplicationSetting
    {
        [Key]
        public long SettingId { get; set; }

        public string SettingName { get; set; }

        public string SettingValue { get; set; }
    }
}
