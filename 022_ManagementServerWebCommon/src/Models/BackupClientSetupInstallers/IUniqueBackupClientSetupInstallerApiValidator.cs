namespace ManagementServer.Web.Common.Models.BackupClientSetupInstallers
{
    /// <summary>
    /// The server-side uniqueness check of an uploaded installer's file name (the web server's
    /// API registers it; the Blazor UI has its own that asks the API).
    /// </summary>
    public interface IUniqueBackupClientSetupInstallerApiValidator : IUniqueBackupClientSetupInstallerValidator
    {
    }
}
