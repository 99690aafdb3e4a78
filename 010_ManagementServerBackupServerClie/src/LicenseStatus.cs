/*
 * Text codes for an evaluation or a normal license status.
 */
namespace ManagementServer.BackupServerClient
{
	public class LicenseStatus
	{
		public const string
			Evaluation = "EVAL",
			Normal = "NORM";
	}
}
