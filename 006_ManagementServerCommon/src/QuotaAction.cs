/*
 * Quota actions stored as a byte, numbered 0 to 3, with Display text such as "Disable Backup".
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Common
{
    public enum QuotaAction : byte
    {
        [Display(Name = "No Action")]
        NoAction,
        [Display(Name = "Warning Window")]
        WarningWindow,
        [Display(Name = "Report Warning")]
        ReportWarning,
        [Display(Name = "Disable Backup")]
        DisableBackup,
    }
}
