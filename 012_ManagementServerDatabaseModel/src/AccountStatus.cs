/*
 * Maps account_statuses, a lookup table with one required string column holding the status names
 * declared as constants.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("account_statuses")]
    public class AccountStatus
    {
        #region Account Status ID
        public const string Active = "Active";
        public const string Pending = "Pending";
        public const string Deleted = "Deleted";
        #endregion

        /// <summary>
        /// Seven characters fits Pending and Deleted, the longest names.
        /// </summary>
        [Required]
        [StringLength(7)]
        public string AccountStatusId { get; set; }
    }
}
