using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;

namespace ManagementServer.Web.Razor.Abstractions
{
    /// <summary>
    /// The upload page's check, through the API, that no installer of the same file name exists.
    /// </summary>
    public interface IUniqueBackupClientSetupInstallerBlazorValidator : IUniqueBackupClientSetupInstallerValidator
    {
    }
}
