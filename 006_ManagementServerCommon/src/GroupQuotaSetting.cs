/*
 * Group quota switch stored as a byte, with Display names.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum GroupQuotaSetting : byte
    {
        [Display(Name = "Off")]
        Off,
        [Display(Name = "On")]
        On
    }
}
