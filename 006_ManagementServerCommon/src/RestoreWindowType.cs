/*
 * Units for a restore window, stored as a byte, with Display names.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum RestoreWindowType : byte
    {
        [Display(Name = "Days")]
        Days,
        [Display(Name = "Weeks")]
        Weeks,
        [Display(Name = "Months")]
        Months
    }
}
