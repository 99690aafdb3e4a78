/*
 * Text codes for whether a group is active or deleted.
 */
namespace ManagementServer.BackupServerClient
{
	public class GroupStatus
	{
		public const string 
			Active = "ACTIVE",
			Deleted = "DELETED";
	}
}
