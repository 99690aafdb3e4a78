/*
 * Form model for writing a message under a category chosen from the Categories list; Category and
 * Message are both required by data annotations.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class LoggingViewModel
    {
        [Required]
        public string Category { get; set; }

        public SelectList Categories { get; set; }

        [Required]
        public string Message { get; set; }
        
        public LoggingViewModel()
        {
        }
    }
}
