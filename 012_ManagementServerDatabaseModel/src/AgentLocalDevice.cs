/*
 * Maps an agent's local device, which has a required path, optional credentials and an optional
 * key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("agent_local_devices")]
    public class AgentLocalDevice : AgentDeviceBase
    {
        [Key]
        public long AgentLocalDeviceId { get; set; }

        public bool IsDeleted { get; set; }

        public bool Managed { get; set; }

        [StringLength(1024)]
        [Required]
        public string Path { get; set; }

        [StringLength(64)]
        public string Domain { get; set; }

        [StringLength(256)]
        public string UserName { get; set; }

        /// <summary>
        /// A null password passes the length check. A non-null one must be 24 to 1408 characters
        /// long, so a 10-character value fails.
        /// </summary>
        [StringLength(1408, MinimumLength = 24)]
        public string Password { get; set; }

        [StringLength(88, MinimumLength = 24)]
        public string EncryptionKey { get; set; }
    }
}
