/*
 * Kind of backup source item, stored as an int from 0 to 3.
 */
namespace ManagementServer.Service.BLL
{
    public enum BackupSourceObjectType : int
    {
        File = 0,
        Folder = 1,
        PluginFolder = 2,
        Plugin = 3,
    }
}
