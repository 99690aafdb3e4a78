/*
 * Carries a category picked from the Categories select list and a message text, and both are
 * Required, so a null, empty or whitespace-only value fails model validation.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ManagementServer.Web.Models.Settings
{
    public class LoggingViewModel : BaseViewModel
    {
        [Required]
        public string Category { get; set; }

        public SelectList Categories { get; set; }

        [Required]
        public string Message { get; set; }
    }
}
