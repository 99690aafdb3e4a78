/*
 * Time zone settings form: a detect flag, the chosen country and time zone, the lists that fill
 * their dropdowns, and a flag that shows a saved notice.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace ManagementServer.Web.Common.Models.Account
{
    /// <summary>
    /// The user's time zone, or none to have the browser's detected.
    /// </summary>
    public class ChangeTimeZoneViewModel
    {
        [Display(Name = "Automatically detect")]
        public bool AutomaticallyDetect { get; set; }

        public string Country { get; set; }

        [Display(Name = "Time zone")]
        public string TimeZone { get; set; }

        /// <summary>
        /// ValidateNever keeps model validation off these display lists.
        /// </summary>
        [ValidateNever]
        public SelectList Countries { get; set; }

        [ValidateNever]
        public SelectList TimeZones { get; set; }

        public bool NotifySettingsSaved { get; set; }
    }
}
