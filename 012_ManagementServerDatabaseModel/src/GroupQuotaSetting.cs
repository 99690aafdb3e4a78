/*
 * Maps group_quota_settings, a lookup table whose one required string column holds On or Off.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("group_quota_settings")]
    public class GroupQuotaSetting
    {
        #region Group Quota Setting ID
        public const string Off = "Off";
        public const string On = "On";
        #endregion

        /// <summary>
        /// Three characters is exactly the length of Off.
        /// </summary>
        [Required]
        [StringLength(3)]
        public string GroupQuotaSettingId { get; set; }
    }
}
