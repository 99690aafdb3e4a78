/*
 * Text codes for a quota choice: no quota, the group option or a custom option.
 */
namespace ManagementServer.BackupServerClient
{
	public class QuotaSetting
	{
		public const string 
			NoQuota = "NO-QUOTA",
			Group = "GROUP-OPT",
			Custom = "CUSTOM-OPT";
	}
}
