/*
 * Maps previous_restore_window_types, a lookup table whose one required string column holds the
 * unit name Days, Weeks or Months.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("previous_restore_window_types")]
    public class PreviousRestoreWindowType
    {
        #region Previous Restore Window Type ID
        public const string Days = "Days";
        public const string Weeks = "Weeks";
        public const string Months = "Months";
        #endregion

        /// <summary>
        /// Six characters exactly fits Months, the longest name.
        /// </summary>
        [Required]
        [StringLength(6)]
        public string PreviousRestoreWindowTypeId { get; set; }
    }
}
