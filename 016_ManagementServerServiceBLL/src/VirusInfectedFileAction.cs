/*
 * What to do with an infected file: skip it (0) or ignore the warning (1).
 */
namespace ManagementServer.Service.BLL
{
    public enum VirusInfectedFileAction : byte
    {
        SkipFile = 0,
        IgnoreWarning,
    }
}
