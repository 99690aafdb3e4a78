/*
 * Tells a database restore whether more data follows (0) or whether to finalize (1).
 */
namespace ManagementServer.Service.BLL
{
    public enum RestoreFinalizeDatabase : int
    {
        MoreDataToRestore = 0,
        FinalizeDatabaseRestore = 1,
    }
}
