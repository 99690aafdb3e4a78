/*
 * Holds only the parent group's name, labelled "Parent" for display.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Groups
{
    public class ParentGroupViewModel
    {
        [Display(Name = "Parent")]
        public string GroupName { get; set; }
    }
}
