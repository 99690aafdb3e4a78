/*
 * Maps an agent's system device, adding only its own key to the shared device columns.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_system_devices")]
    public partial class agent_system_devices : AgentDeviceBase
    {
        [Key]
        public long AgentSystemDeviceId { get; set; }

    }
}
