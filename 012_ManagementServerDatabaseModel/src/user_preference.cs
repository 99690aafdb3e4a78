using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// One row of display preferences per user. A null time zone means it is detected from the
    /// browser.
    /// </summary>
    [Table("user_preferences")]
    public class user_preference
    {
        [Key]
        public long UserPreferenceId { get; set; }

        [Index("UK_user_preferences_UserId", IsUnique = true)]
        public long UserId { get; set; }

        [StringLength(128)]
        public string TimeZone { get; set; }

        [StringLength(16)]
        public string Culture { get; set; }

        [ForeignKey("UserId")]
        public virtual user user { get; set; }
    }
}
