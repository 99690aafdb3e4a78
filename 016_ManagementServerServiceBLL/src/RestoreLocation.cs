/*
 * Restore target: the original location (0) or a redirect path (1).
 */
namespace ManagementServer.Service.BLL
{
    public enum RestoreLocation : int
    {
        RestoreToOriginal = 0,
        RestoreToRedirectPath = 1
    }
}
