/*
 * Account lifecycle states stored as a byte, with Display names read by GetDisplayName.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum AccountStatus : byte
    {
        [Display(Name = "Active")]
        Active,
        [Display(Name = "Deleted")]
        Deleted,
        [Display(Name = "Pending")]
        Pending
    }
}
