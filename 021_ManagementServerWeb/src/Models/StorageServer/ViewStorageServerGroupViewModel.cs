/*
 * Read-only display model for a storage server group. The raw quota numbers sit beside computed
 * properties that format them for the view: Humanizer for the size, and percent formatting for the
 * thresholds.
 */
using Humanizer;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.StorageServer
{
    public class ViewStorageServerGroupViewModel : BaseViewModel
    {
        public long GroupId { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Status")]
        public string Status { get; set; }

        [Display(Name = "Quota Setting")]
        public string QuotaSetting { get; set; }

        public long? QuotaInMegabytes { get; set; }

        /// <summary>
        /// Reads QuotaInMegabytes.Value, so the quota must be set before this getter runs or it
        /// throws. For example, 2048 becomes a 2 GB byte size and is humanized as "2 GB".
        /// </summary>
        [Display(Name = "Quota")]
        public string QuotaInMegabytesReadable => QuotaInMegabytes.Value.Megabytes().Humanize();

        public short NearQuotaPercent { get; set; }

        /// <summary>
        /// Divides the whole-number percent by 100 as a decimal so the P0 format shows it back as a
        /// percent: 80 becomes 0.80, shown as 80 %, with spacing set by the culture.
        /// </summary>
        [Display(Name = "Near Quota")]
        [DisplayFormat(DataFormatString = "{0:P0}")]
        public decimal NearQuota => ((decimal)NearQuotaPercent / 100);

        [Display(Name = "Near Quota Action")]
        public string NearQuotaAction { get; set; }

        [Display(Name = "At Quota Action")]
        public string AtQuotaAction { get; set; }

        [Display(Name = "Over Quota Action")]
        public string OverQuotaAction { get; set; }

        public short OverQuotaPercent { get; set; }

        /// <summary>
        /// Same conversion for the over-quota level: 150 becomes 1.5, shown as 150 %.
        /// </summary>
        [Display(Name = "Over Quota")]
        [DisplayFormat(DataFormatString = "{0:P0}")]
        public decimal OverQuota => ((decimal)OverQuotaPercent / 100);
    }
}
