/*
 * Links one agent policy to a custom selection. Because it shares the agent policy's key, each
 * pair has at most one such row.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_policy_custom_selection")]
    public partial class agent_policy_custom_selection
    {
        [Key, Column(Order = 0)]
        public long AgentId { get; set; }

        [Key, Column(Order = 1)]
        public long PolicyId { get; set; }

        /// <summary>
        /// The names in ForeignKey must follow the key column order, AgentId then PolicyId, to line
        /// up with agent_policies' key.
        /// </summary>
        [ForeignKey("AgentId,PolicyId")]
        public virtual agent_policies agent_policies { get; set; }

        public long CustomSelectionId { get; set; }

        public virtual custom_selection custom_selection { get; set; }
    }
}
