/*
 * Entity for one selected path of a group policy, keyed by its own id so a group and policy pair
 * can have many rows. SelectionType holds at most one character and Path up to 512.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("group_policy_selections")]
    public class group_policy_selections
    {
        [Key]
        public long GroupPolicySelectionId { get; set; }
        public long GroupId { get; set; }
        public long PolicyId { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(1)]
        public string SelectionType { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(512)]
        public string Path { get; set; }

        public virtual group_policies group_policies { get; set; }
    }
}
