/*
 * Form model for choosing one table: Table is required, Tables supplies the drop-down options, and
 * a flag reports a successful cache clear.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class DatabaseTableViewModel
    {
        [Required]
        public string Table { get; set; }

        public SelectList Tables { get; set; }

        public bool DatabaseTableCacheClearedSuccessfully {get;set;}
        
        public DatabaseTableViewModel()
        {
        }
    }
}
