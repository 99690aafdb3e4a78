using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// Cached backup client setup installers built for a group.
    /// </summary>
    [Table("group_backup_client_setup_installers_caches")]
    public class GroupBackupClientSetupInstallersCaches
    {
        /// <summary>
        /// The key to the group.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        public long GroupId { get; set; }

        /// <summary>
        /// The "one" part of the one-to-many
        /// </summary>
        [Key]
        [Column(Order = 1)]
        public Guid BackupClientSetupInstallerGuid { get; set; }

        /// <summary>
        /// The Management Server it should check in with
        /// </summary>
        [StringLength(253)]
        [Required]
        public string ManagementServerHost { get; set; }

        /// <summary>
        /// The port on the Management Server it should check in on
        /// </summary>
        [Required]
        [Range(1, 65535)]
        public int ManagementServerPort { get; set; }

        /// <summary>
        /// The default Group Hierarchy to check into
        /// </summary>
        [StringLength(253)]
        [Required]
        public string ManagementServerDefaultGroupHierarchy { get; set; }

        /// <summary>
        /// The actual binary
        /// </summary>
        [Required]
        public byte[] ExecutableBinaryContent { get; set; }

        /// <summary>
        /// The certificate the EXE was signed with
        /// </summary>
        [StringLength(40)]
        public string SoftwarePublisherCertificateThumbprint { get; set; }
    }
}
