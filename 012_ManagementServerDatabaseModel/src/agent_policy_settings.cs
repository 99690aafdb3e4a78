/*
 * Holds one agent policy's settings on top of the columns inherited from PolicySettingsBase.
 * AgentId is the first key column and is supplied by the caller.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_policy_settings")]
    public partial class agent_policy_settings : PolicySettingsBase
    {
        [Key, Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long AgentId { get; set; }

        public virtual agent_policies agent_policies { get; set; }
    }
}
