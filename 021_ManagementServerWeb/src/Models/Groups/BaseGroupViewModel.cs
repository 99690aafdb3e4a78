/*
 * Holds the group form fields that the create and edit group models share. The name is required
 * and is capped at 20 characters, with display labels used by the form.
 */
namespace ManagementServer.Web.Models.Groups
{
    using System.ComponentModel.DataAnnotations;
    using Microsoft.AspNetCore.Mvc.Rendering;

    public class BaseGroupViewModel : BaseViewModel
    {
        [Required]
        [Display(Name = "Name")]
        [MaxLength(20)]
        public string GroupName { get; set; }

        public string Description { get; set; }

        [Display(Name = "Parent")]
        public long? ParentGroupId { get; set; }

        public SelectList Groups { get; set; }
    }
}
