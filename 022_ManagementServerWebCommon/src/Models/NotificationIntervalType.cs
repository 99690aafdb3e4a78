/*
 * Lookup entity pairing a key with the name of a notification interval type.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    public class NotificationIntervalType
    {
        [Key]
        public long NotificationIntervalTypeId { get; set; }

        public string Name { get; set; }
    }
}
