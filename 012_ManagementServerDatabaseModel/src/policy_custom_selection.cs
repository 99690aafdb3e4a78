/*
 * Join table that links policies to custom selections. Its composite key orders PolicyId first and
 * CustomSelectionId second, so each pair can appear only once.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("policy_custom_selection")]
    public class policy_custom_selection
    {
        [Key]
        [Column(Order = 1)]
        public long PolicyId { get; set; }

        /// <summary>
        /// The attribute ties this navigation to the PolicyId key column.
        /// </summary>
        [ForeignKey("PolicyId")]
        public virtual policy policy { get; set; }

        [Key]
        [Column(Order = 2)]
        public long CustomSelectionId { get; set; }

        [ForeignKey("CustomSelectionId")]
        public virtual custom_selection custom_selection { get; set; }
    }
}
