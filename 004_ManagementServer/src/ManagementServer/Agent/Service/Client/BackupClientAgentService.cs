/*
 * Exposes one compile-time constant holding the backup client agent service's name.
 */
namespace ManagementServer.Agent.Service.Client
{
	public static class BackupClientAgentService
	{
		public const string Name = "Backup Client Agent Service";
	}
}
