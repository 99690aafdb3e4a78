/*
 * Stores a short note about an agent, together with the writer's user name and a creation time.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_notes")]
    public partial class agent_notes
    {
        [Key]
        public long NoteId { get; set; }
        public long AgentId { get; set; }
        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string UserName { get; set; }
        /// <summary>
        /// No constructor sets this, so it stays default(DateTime) unless the caller assigns it.
        /// </summary>
        public System.DateTime CreationDate { get; set; }
        [StringLength(255)]
        public string Note { get; set; }
    
        public virtual agent agent { get; set; }
    }
}
