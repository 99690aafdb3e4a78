/*
 * Checks asynchronously whether a setup installer file name is not already in use.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Common.Models.BackupClientSetupInstallers
{
    public interface IUniqueBackupClientSetupInstallerValidator
    {
        Task<bool> CheckIfUnique(string fileName, CancellationToken cancellationToken);
    }
}
