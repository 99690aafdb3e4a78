/*
 * Holds the device path, media name and session name for one agent policy. It is keyed by the same
 * caller-supplied agent and policy pair as agent_policies, so each pair has at most one row.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_policy_device")]
    public partial class agent_policy_device
    {
        [Key, Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long AgentId { get; set; }
        [Key, Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long PolicyId { get; set; }
        /// <summary>
        /// Accepts empty but not null, as SessionName does; MediaName may be null.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string DevicePath { get; set; }
        [StringLength(100)]
        public string MediaName { get; set; }
        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string SessionName { get; set; }
    
        public virtual agent_policies agent_policies { get; set; }
    }
}
