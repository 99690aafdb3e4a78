/*
 * Quota source choices stored as a byte: none, custom or group.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum QuotaSetting : byte
    {
        [Display(Name = "No Quota")]
        NoQuota,
        [Display(Name = "Custom")]
        Custom,
        [Display(Name = "Group")]
        Group
    }
}
