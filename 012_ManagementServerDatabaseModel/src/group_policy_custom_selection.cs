/*
 * Ties one group policy to a custom selection. GroupId and PolicyId are both the key and the
 * composite foreign key to group_policies, so each group policy has at most one row.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("group_policy_custom_selection")]
    public class group_policy_custom_selection
    {
        [Key]
        [Column(Order = 0)]
        public long GroupId { get; set; }

        [Key]
        [Column(Order = 1)]
        public long PolicyId { get; set; }
        [ForeignKey("GroupId,PolicyId")]
        public virtual group_policies group_policies { get; set; }


        public long CustomSelectionId { get; set; }
        public virtual custom_selection custom_selection { get; set; }
    }
}
