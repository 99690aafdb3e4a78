/*
 * Text codes for switching a group's quota setting on or off.
 */
namespace ManagementServer.BackupServerClient
{
	public class GroupQuotaSetting
	{
		public const string
			Off = "OFF",
			On = "ON";
	}
}
