/*
 * Lookup entity pairing a key with one day-of-month number.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class DayOfTheMonth
    {
        [Key]
        public long DayOfTheMonthId { get; set; }

        public byte Day { get; set; }
    }
}
