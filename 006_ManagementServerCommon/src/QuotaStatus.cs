/*
 * Quota states stored as a byte; after NoQuota = 0, the values run from OverQuota = 1 down to
 * BelowQuota = 4.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum QuotaStatus : byte
    {
        [Display(Name = "No Quota")]
        NoQuota,
        [Display(Name = "Over Quota")]
        OverQuota,
        [Display(Name = "At Quota")]
        AtQuota,
        [Display(Name = "Near Quota")]
        NearQuota,
        [Display(Name = "Below Quota")]
        BelowQuota
    }
}
