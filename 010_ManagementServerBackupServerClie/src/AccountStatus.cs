/*
 * Text codes for an account's state: pending, active or deleted.
 */
namespace ManagementServer.BackupServerClient
{
	public class AccountStatus
	{
		public const string
			Pending = "PENDING",
			Active = "ACTIVE",
			Deleted = "DELETED";
	}
}
