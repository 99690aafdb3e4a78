/*
 * Defines the single name used to install, identify and log this service.
 */
namespace ManagementServer.Agent.Service
{
  public static class BackupClientAgentService
  {
    public const string
      Name =
        "Backup Client Agent Service";
  }
}
