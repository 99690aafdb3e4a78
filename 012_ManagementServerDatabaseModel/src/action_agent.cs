/*
 * Links an action to an agent through a two-column key, action first, with no navigation
 * properties.
 */
namespace ManagementServer.Database.Model
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("action_agents")]
    public partial class action_agent
    {
        [Key, Column(Order = 1)]
        public long ActionId { get; set; }
        [Key, Column(Order = 2)]
        public long AgentId { get; set; }
    }
}
