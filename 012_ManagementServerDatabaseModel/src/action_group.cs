/*
 * Links an action to a group. The composite key keeps each pair unique, and the key names match
 * the keys of the action and group navigations.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("action_groups")]
    public partial class action_group
    {
        [Key, Column(Order = 1)]
        public long ActionId { get; set; }
        [Key, Column(Order = 2)]
        public long GroupId { get; set; }
        public virtual action action { get; set; }
        public virtual group group { get; set; }
    }
}
