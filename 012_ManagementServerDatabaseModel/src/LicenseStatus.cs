/*
 * Maps license_statuses, a lookup table whose one required string column holds Normal or
 * Evaluation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("license_statuses")]
    public class LicenseStatus
    {
        #region License Status ID
        public const string Normal = "Normal";
        public const string Evaluation = "Evaluation";
        #endregion

        /// <summary>
        /// Ten characters is exactly the length of Evaluation, the longer name.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string LicenseStatusId { get; set; }
    }
}
