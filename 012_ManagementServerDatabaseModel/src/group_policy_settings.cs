using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// Shared setting columns come from PolicySettingsBase. The key here is GroupId and the
    /// inherited PolicyId.
    /// </summary>
    [Table("group_policy_settings")]
    public class group_policy_settings : PolicySettingsBase
    {
        /// <summary>
        /// Group identifier.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long GroupId { get; set; }
        
        /// <summary>
        /// The assignment these settings belong to.
        /// </summary>
        public virtual group_policies group_policies { get; set; }
    }
}
