/*
 * Maps an agent's network share device, which has a path and optional domain credentials.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_network_devices")]
    public partial class agent_network_devices : AgentDeviceBase
    {
        [Key]
        public long AgentNetworkDeviceId { get; set; }
        /// <summary>
        /// Accepts an empty path but not null, up to 259 characters.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(259)]
        public string Path { get; set; }
        [StringLength(127)]
        public string Domain { get; set; }
        [StringLength(127)]
        public string UserName { get; set; }
        [StringLength(256)]
        public string Password { get; set; }

    }
}
