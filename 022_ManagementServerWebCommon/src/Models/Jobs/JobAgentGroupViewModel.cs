/*
 * View model holding only an agent's group name, labelled "Group" for display.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs
{
    public class JobAgentGroupViewModel
    {
        [Display(Name = "Group")]
        public string GroupName { get; set; }
    }
}
