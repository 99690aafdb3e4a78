using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// The saved state of one UI component of one page for one user (for example the page size of
    /// the AgentsAndGroups tree list). A user has at most one row per page and component.
    /// </summary>
    [Table("view_states")]
    public class ViewState
    {
        [Key]
        public long ViewStateId { get; set; }

        public long UserId { get; set; }

        [Required]
        [StringLength(64)]
        public string Page { get; set; }

        [Required]
        [StringLength(64)]
        public string Component { get; set; }

        public int? PageSize { get; set; }

        [ForeignKey("UserId")]
        public virtual user User { get; set; }
    }
}
