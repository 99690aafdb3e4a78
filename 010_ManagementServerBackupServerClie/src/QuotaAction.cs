/*
 * Text codes for the action taken on a quota: none, a warning, a warning window or disabling
 * backup.
 */
namespace ManagementServer.BackupServerClient
{
	public class QuotaAction
	{
		public const string 
			NoAction = "NO-ACTION",
			ReportWarning = "REPORT-WARNING",
			WarningWindow = "WARNING-WINDOW",
			DisableBackup = "DISABLE-BACKUP";
	}
}
