using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;

namespace ManagementServer.Web.Validation
{
    /// <summary>
    /// An uploaded backup client setup installer's file name is unique when no stored installer has that name.
    /// </summary>
    public class UniqueBackupClientSetupInstallerApiValidator : IUniqueBackupClientSetupInstallerApiValidator
    {
        private readonly ManagementServerDatabase database;

        public UniqueBackupClientSetupInstallerApiValidator(ManagementServerDatabase database)
        {
            this.database = database;
        }

        public Task<bool> CheckIfUnique(string fileName, CancellationToken cancellationToken)
        {
            return Task.FromResult(!database.BackupClientSetupInstallers.Any(x => x.Name == fileName));
        }
    }
}
