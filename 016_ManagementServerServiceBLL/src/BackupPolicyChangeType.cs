/*
 * Says whether a backup policy was updated or deleted; Updated is 0.
 */
namespace ManagementServer.Service.BLL
{
    public enum BackupPolicyChangeType
    {
        Updated,
        Deleted
    }
}
