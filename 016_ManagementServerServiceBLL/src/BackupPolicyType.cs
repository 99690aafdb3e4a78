/*
 * Level a backup policy belongs to: Base 0, Group 1, Agent 2.
 */
namespace ManagementServer.Service.BLL
{
    public enum BackupPolicyType : int
    {
        Base = 0,
        Group = 1,
        Agent = 2,
    }
}
