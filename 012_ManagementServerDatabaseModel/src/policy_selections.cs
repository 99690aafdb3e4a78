/*
 * Stores one path entry of a policy: a one-character SelectionType and a path of up to 512
 * characters, linked to its policy through PolicyId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("policy_selections")]
    public class policy_selections
    {
        [Key]
        public long PolicySelectionId { get; set; }

        /// <summary>
        /// This has no ForeignKey attribute; Entity Framework's naming convention pairs it with the
        /// policy navigation because it matches policy's key name.
        /// </summary>
        public long PolicyId { get; set; }

        /// <summary>
        /// Null is rejected, but an empty string or a single character passes.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(1)]
        public string SelectionType { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(512)]
        public string Path { get; set; }

        public virtual policy policy { get; set; }
    }
}
