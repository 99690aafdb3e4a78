/*
 * Outcome of a job start request, from Success (0) through UnspecifiedError (3).
 */
namespace ManagementServer.Service.BLL
{
    public enum StartJobStatus : int
    {
        Success = 0,
        AgentBusy = 1,
        ClientOffline = 2,
        UnspecifiedError = 3
    }
}
