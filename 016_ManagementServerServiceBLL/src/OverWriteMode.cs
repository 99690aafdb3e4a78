/*
 * File overwrite rule: never (0), only when the target is older (1), or always (2).
 */
namespace ManagementServer.Service.BLL
{
    public enum OverWriteMode : int
    {
        NoOverwrite = 0,
        OverwriteOlderTarget = 1,
        OverwriteAlways = 2
    }
}
