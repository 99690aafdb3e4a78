/*
 * Maps an agent device reached by IP address and port. On top of the shared device columns it adds
 * optional credentials, secret key options, a backup directory and bandwidth controls.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_xsp_devices")]
    public partial class agent_xsp_devices : AgentDeviceBase
    {
        [Key]
        public long AgentXspDeviceId { get; set; }
        public bool IsDeleted { get; set; }
        [StringLength(256)]
        public string RootPath { get; set; }
        /// <summary>
        /// IPAddress is the only required string here: empty passes but null does not, up to 64
        /// characters. The other strings may be null.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(64)]
        public string IPAddress { get; set; }
        [StringLength(64)]
        public string UserName { get; set; }
        [StringLength(256)]
        public string Password { get; set; }
        public bool SpecifyCredentials { get; set; }
        [StringLength(256)]
        public string SecretKey { get; set; }
        [StringLength(64)]
        public string SecretKeyHint { get; set; }
        /// <summary>
        /// Carries no range attributes, so any long value passes the annotations. The same holds
        /// for BandwidthValue, ThrottleValue and ServerPort.
        /// </summary>
        public long EncryptionType { get; set; }
        public bool SpecifySecretKey { get; set; }
        public bool ForceUsePasswordForKey { get; set; }
        public bool ForceSetSecretKey { get; set; }
        public bool ForceDESEncryption { get; set; }
        [StringLength(256)]
        public string BackupDir { get; set; }
        public bool SendDeletedFiles { get; set; }
        public bool SecretBlockBackup { get; set; }
        public bool BandwidthLimited { get; set; }
        public long BandwidthValue { get; set; }
        public long ThrottleValue { get; set; }
        public long ServerPort { get; set; }

    }
}
