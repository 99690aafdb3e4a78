using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Exceptions
{
    /// <summary>
    /// The group has no backup client setup installer (404).
    /// </summary>
    public class GroupBackupClientSetupInstallerNotFoundException : StatusCodeException
    {
        public GroupBackupClientSetupInstallerNotFoundException()
            : base(StatusCodes.Status404NotFound, "The group has no backup client setup installer.")
        {
        }
    }
}
