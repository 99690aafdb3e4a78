/*
 * The unit of a retention period, stored in a byte. Its display labels Day(s), Month(s) and
 * Year(s) are meant for UI lists.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public enum RetentionTypes : byte
    {
        [Display(Name = "Day(s)")]
        RetentionWithDays,
        [Display(Name = "Month(s)")]
        RetentionWithMonths,
        [Display(Name = "Year(s)")]
        RetentionWithYears
    }
}
