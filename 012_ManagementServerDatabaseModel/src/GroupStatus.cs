/*
 * Maps group_statuses, a lookup table whose one required string column holds Active or Deleted.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("group_statuses")]
    public class GroupStatus
    {
        #region Group Status ID
        public const string Active = "Active";

        public const string Deleted = "Deleted";
        #endregion

        /// <summary>
        /// Seven characters fits both Active and Deleted.
        /// </summary>
        [Required]
        [StringLength(7)]
        public string GroupStatusId { get; set; }
    }
}
