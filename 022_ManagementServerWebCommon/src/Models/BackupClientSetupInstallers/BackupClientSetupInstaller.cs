/*
 * Installer model whose equality depends only on its id.
 */
using System;

namespace ManagementServer.Web.Common.Models.BackupClientSetupInstallers
{
    public class BackupClientSetupInstaller
    {
        public Guid BackupClientSetupInstallerId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Two installers with the same id are equal even if their names differ, and a null or a
        /// different type is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is BackupClientSetupInstaller && BackupClientSetupInstallerId == (obj as BackupClientSetupInstaller).BackupClientSetupInstallerId;
        }

        /// <summary>
        /// Hashes the same id that Equals compares, so equal installers land in the same hash
        /// bucket of a set or dictionary.
        /// </summary>
        public override int GetHashCode()
        {
            return BackupClientSetupInstallerId.GetHashCode();
        }
    }
}
