/*
 * Assigns a policy to an agent, keyed by the agent and policy pair. The per-agent device,
 * schedule, settings and path selections all hang off that pair. CustomSelection exists in memory
 * only.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    
    [Table("agent_policies")]
    public partial class agent_policies
    {
        public agent_policies()
        {
            this.agent_policy_selections = new HashSet<agent_policy_selections>();
        }
    
        /// <summary>
        /// The database does not generate either key part, so the caller must set both AgentId and
        /// PolicyId before saving.
        /// </summary>
        [Key, Column(Order = 0), DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long AgentId { get; set; }

        [Key, Column(Order = 1), DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long PolicyId { get; set; }

        public System.DateTime CreationDate { get; set; }
        public System.DateTime LastModified { get; set; }

        public virtual agent agent { get; set; }
        public virtual policy policy { get; set; }
        public virtual agent_policy_device agent_policy_device { get; set; }
        public virtual agent_policy_schedule agent_policy_schedule { get; set; }
        public virtual ICollection<agent_policy_selections> agent_policy_selections { get; set; }
        public virtual agent_policy_settings agent_policy_settings { get; set; }

        /// <summary>
        /// Not mapped, so loading an agent policy never fills it. The stored link lives in
        /// agent_policy_custom_selection.
        /// </summary>
        [NotMapped]
        public virtual custom_selection CustomSelection { get; set; }
    }
}
