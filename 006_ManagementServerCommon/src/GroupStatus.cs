/*
 * Group states stored as a byte, with Display names for GetDisplayName.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum GroupStatus : byte
    {
        [Display(Name = "Active")]
        Active,
        [Display(Name = "Deleted")]
        Deleted
    }
}
