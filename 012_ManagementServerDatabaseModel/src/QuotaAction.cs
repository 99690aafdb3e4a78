/*
 * Maps quota_actions, a lookup table whose one required string column holds one of the four action
 * names below.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("quota_actions")]
    public class QuotaAction
    {
        #region Quota Action ID
        public const string NoAction = "No Action";
        public const string WarningWindow = "Warning Window";
        public const string ReportWarning = "Report Warning";
        public const string DisableBackup = "Disable Backup";
        #endregion

        /// <summary>
        /// Fourteen characters exactly fits Warning Window, Report Warning and Disable Backup, the
        /// space counted.
        /// </summary>
        [Required]
        [StringLength(14)]
        public string QuotaActionId { get; set; }
    }
}
