/*
 * Entity for the group_notes table: a timestamped note of up to 255 characters attached to one
 * group by GroupId, recorded under a user name of up to 50 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("group_notes")]
    public class group_notes
    {
        [Key]
        public long NoteId { get; set; }
        public long GroupId { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string UserName { get; set; }
        public DateTime CreationDate { get; set; }

        [StringLength(255)]
        public string Note { get; set; }

        public virtual group group { get; set; }
    }
}
