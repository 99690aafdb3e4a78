/*
 * Lookup entity pairing a key with the name of a weekday.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class DayOfTheWeek
    {
        [Key]
        public long DayOfTheWeekId { get; set; }

        public string Name { get; set; }
    }
}
