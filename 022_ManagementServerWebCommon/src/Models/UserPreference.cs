using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// A user's time zone and culture choice.
    /// </summary>
    public class UserPreference
    {
        [Key]
        public long UserPreferenceId { get; set; }

        public long UserId { get; set; }

        public string TimeZone { get; set; }

        public string Culture { get; set; }
    }
}
