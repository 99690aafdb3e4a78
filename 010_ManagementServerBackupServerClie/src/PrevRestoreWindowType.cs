/*
 * Text codes for the unit of a previous-restore window: days, weeks or months.
 */
namespace ManagementServer.BackupServerClient
{
	public class PrevRestoreWindowType
	{
		public const string
			Days = "DAYS",
			Weeks = "WEEKS",
			Months = "MONTHS";
	}
}
