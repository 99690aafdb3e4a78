/*
 * Form model for a group's name, description and parent, carrying the parent choices and whether a
 * group may be created with no parent.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Common.Models.Groups
{
    public class BaseGroupViewModel
    {
        [Display(Name = "Name")]
        [MaxLength(64)]
        [Required]
        public string GroupName { get; set; }

        public string Description { get; set; }

        [Display(Name = "Parent")]
        public long? ParentGroupId { get; set; }

        public SelectList Groups { get; set; }

        public bool CanCreateGroupWithoutParent { get; set; }  
    }
}
