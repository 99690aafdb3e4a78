/*
 * Logging detail levels; no member has value 1, so Summary is 2.
 */
namespace ManagementServer.Service.BLL
{
    public enum LogMode : byte
    {
        None = 0,
        Summary = 2,
        Detail = 3
    }
}
