/*
 * Backs the storage server group edit form: name, description, status, quota switch, quota size,
 * and the actions and percentages that apply near, at and over quota. The constructor fills the
 * three option lists with fixed entries whose Value equals their Text, so each string Id property
 * holds one of those labels, such as "Warning Window". The lists are ASP.NET Core Rendering
 * SelectLists with setters, so a caller can replace them.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Models.StorageServer
{
    public class EditStorageServerGroupViewModel : BaseViewModel
    {
        public EditStorageServerGroupViewModel()
        {
            // The "Value" and "Text" arguments tell SelectList which SelectListItem properties
            // give each option's value and its label.
            Statuses = new SelectList(new[]
            {
                new SelectListItem { Text = "Active", Value = "Active" },
                new SelectListItem { Text = "Deleted", Value = "Deleted" }
            }, "Value", "Text");

            QuotaSettings = new SelectList(new[]
            {
                new SelectListItem { Text = "Off", Value = "Off" },
                new SelectListItem { Text = "On", Value = "On" }
            }, "Value", "Text");

            // One shared action list serves the near, at and over quota choices.
            QuotaActions = new SelectList(new[]
            {
                new SelectListItem { Text = "No Action", Value = "No Action" },
                new SelectListItem { Text = "Report Warning", Value = "Report Warning" },
                new SelectListItem { Text = "Warning Window", Value = "Warning Window" },
                new SelectListItem { Text = "Disable Backup", Value = "Disable Backup" }
            }, "Value", "Text");
        }

        public long GroupId { get; set; }

        [Required]
        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Required]
        [Display(Name = "Status")]
        public string StatusId { get; set; }
        /// <summary>
        /// Option list for StatusId; the chosen entry is carried by the StatusId string, not by
        /// this list.
        /// </summary>
        public IEnumerable<SelectListItem> Statuses { get; set; }

        [Required]
        [Display(Name = "Quota Setting")]
        public string QuotaSettingId { get; set; }
        public IEnumerable<SelectListItem> QuotaSettings { get; set; }

        [Required]
        [Display(Name = "Quota (megabytes)")]
        public int QuotaInMegabytes { get; set; }

        /// <summary>
        /// Range 1 to 99 keeps the near-quota threshold below 100 percent, while OverQuotaPercent
        /// below must be 101 to 1000, so the near, at and over levels never overlap.
        /// </summary>
        [Required]
        [Display(Name = "Near Quota Percent")]
        [Range(1, 99)]
        public short NearQuotaPercent { get; set; }

        [Required]
        [Display(Name = "Near Quota Action")]
        public string NearQuotaActionId { get; set; }

        [Required]
        [Display(Name = "At Quota Action")]
        public string AtQuotaActionId { get; set; }

        [Required]
        [Display(Name = "Over Quota Action")]
        public string OverQuotaActionId { get; set; }

        [Required]
        [Display(Name = "Over Quota Percent")]
        [Range(101, 1000)]
        public short OverQuotaPercent { get; set; }
        public IEnumerable<SelectListItem> QuotaActions { get; set; }
    }
}
