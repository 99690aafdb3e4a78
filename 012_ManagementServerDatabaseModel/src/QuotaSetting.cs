/*
 * Maps quota_settings, a lookup table whose one required string column holds No Quota, Custom or
 * Group.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("quota_settings")]
    public class QuotaSetting
    {
        #region Quota Setting ID
        public const string NoQuota = "No Quota";
        public const string Custom = "Custom";
        public const string Group = "Group";
        #endregion

        /// <summary>
        /// Eight characters exactly fits No Quota, its space included.
        /// </summary>
        [Required]
        [StringLength(8)]
        public string QuotaSettingId { get; set; }
    }
}
