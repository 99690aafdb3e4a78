/*
 * Lookup entity for notification_interval_types: each row has a unique Name of at most nine
 * characters and the actions that refer to it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("notification_interval_types")]
    public class notification_interval_types
    {
        public notification_interval_types()
        {
            // Starting with an empty set keeps actions non-null on a new instance, so items can be
            // added before anything is loaded.
            actions = new HashSet<action>();
        }

        [Key]
        public long NotificationIntervalTypeId { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(9)]
        [Index("UK_notification_interval_types", IsUnique = true)]
        public string Name { get; set; }

        public virtual ICollection<action> actions { get; set; }
    }
}
