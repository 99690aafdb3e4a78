/*
 * Pairs a required table name with the Tables select list it is picked from, plus a flag telling
 * the view whether that table's cache was cleared.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ManagementServer.Web.Models.Settings
{
    public class DatabaseTableViewModel : BaseViewModel
    {
        [Required]
        public string Table { get; set; }

        public SelectList Tables { get; set; }

        public bool DatabaseTableCacheClearedSuccessfully { get; set; }
    }
}
