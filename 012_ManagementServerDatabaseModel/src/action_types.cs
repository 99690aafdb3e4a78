/*
 * Lookup table of action type names, where each type owns the actions of that type.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    
    [Table("action_types")]
    public partial class action_types
    {
        public action_types()
        {
            this.actions = new HashSet<action>();
        }
    
        [Key]
        public long ActionTypeId { get; set; }
        /// <summary>
        /// The unique index allows at most one row per name, including a single empty name.
        /// Inserting a duplicate fails in the database.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(10)]
        [Index("UK_action_types", IsUnique=true)]
        public string Name { get; set; }

        public virtual ICollection<action> actions { get; set; }
    }
}
