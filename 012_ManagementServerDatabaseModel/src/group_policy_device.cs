using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// Holds the target device for one group and policy assignment. It shares the group_policies
    /// composite key, so each assignment has at most one device.
    /// </summary>
    [Table("group_policy_device")]
    public class group_policy_device
    {
        /// <summary>
        /// Group identifier.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long GroupId { get; set; }

        /// <summary>
        /// Policy identifier.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long PolicyId { get; set; }

        /// <summary>
        /// The device path.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(256)]
        public string DevicePath { get; set; }

        /// <summary>
        /// The media name.
        /// </summary>
        [StringLength(100)]
        public string MediaName { get; set; }

        /// <summary>
        /// The session name.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string SessionName { get; set; }

        /// <summary>
        /// The assignment this device row belongs to.
        /// </summary>
        public virtual group_policies group_policies { get; set; }
    }
}
