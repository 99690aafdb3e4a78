using System;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Exceptions
{
    /// <summary>
    /// No backup client setup installer has the given id (404).
    /// </summary>
    public class BackupClientSetupInstallerNotFoundException : StatusCodeException
    {
        public BackupClientSetupInstallerNotFoundException(Guid backupClientSetupInstallerGuid)
            : base(StatusCodes.Status404NotFound, $"The backup client setup installer with id '{backupClientSetupInstallerGuid}' was not found.")
        {
        }
    }
}
