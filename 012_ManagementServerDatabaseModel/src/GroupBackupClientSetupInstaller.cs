using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// The one-to-many between Groups and BackupClientSetupInstaller
    /// </summary>
    [Table("group_backup_client_setup_installers")]
    public class GroupBackupClientSetupInstaller
    {
        /// <summary>
        /// The key to the group.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public long GroupId { get; set; }

        /// <summary>
        /// The "one" part of the one-to-many
        /// </summary>
        [Key]
        [Column(Order = 2)]
        public Guid BackupClientSetupInstallerGuid { get; set; }

        /// <summary>
        /// Caches that belong to this group and installer pair.
        /// </summary>
        public virtual ICollection<GroupBackupClientSetupInstallersCaches> GroupBackupClientSetupInstallerCaches { get; set; }
    }
}
