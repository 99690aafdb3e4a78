/*
 * Lists path selections for one agent policy. Each row has its own key, so one agent and policy
 * pair can own many rows.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_policy_selections")]
    public partial class agent_policy_selections
    {
        [Key]
        public long AgentPolicySelectionId { get; set; }
        public long AgentId { get; set; }
        public long PolicyId { get; set; }
        /// <summary>
        /// At most one character; an empty string passes but null does not.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(1)]
        public string SelectionType { get; set; }
        [Required(AllowEmptyStrings = true)]
        [StringLength(512)]
        public string Path { get; set; }
    
        public virtual agent_policies agent_policies { get; set; }
    }
}
