/*
 * License modes stored as a byte, with Display names.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum LicenseStatus : byte
    {
        [Display(Name = "Normal")]
        Normal,
        [Display(Name = "Evaluation")]
        Evaluation
    }
}
