/*
 * Whether a backup appends (0) or overwrites (1), kept in one byte.
 */
namespace ManagementServer.Service.BLL
{
    public enum BackupWriteMode : byte
    {
        Append = 0,
        OverWrite,
    }
}
