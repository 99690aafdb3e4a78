/*
 * View model for a job's agent: a read-only id, a required friendly name of at most 50 characters,
 * and its group.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobAgentViewModel
    {
        [Editable(false)]
        public long AgentId { get; set; }

        [Required]
        [MaxLength(50)]
        [Display(Name = "Agent")]
        public string FriendlyName { get; set; }

        public JobAgentGroupViewModel Group { get; set; }
    }
}
