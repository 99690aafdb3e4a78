/*
 * Maps an agent's FTP device, adding only its own key to the shared device columns.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_ftp_devices")]
    public partial class agent_ftp_devices : AgentDeviceBase
    {
        [Key]
        public long AgentFtpDeviceId { get; set; }

    }
}
