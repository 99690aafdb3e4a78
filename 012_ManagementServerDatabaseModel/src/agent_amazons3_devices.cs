/*
 * Maps an agent's Amazon S3 device, adding only its own key to the shared device columns.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_amazons3_devices")]
    public partial class agent_amazons3_devices : AgentDeviceBase
    {
        [Key]
        public long AgentAmazonS3DeviceId { get; set; }

    }
}
