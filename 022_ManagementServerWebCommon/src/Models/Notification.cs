/*
 * Entity for one notification e-mail, linked to its job by JobId and to the trigger that produced
 * it by ActionId, the key of Trigger. It keeps the rendered subject, body and recipient together
 * with when the e-mail was created and when it was sent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// A notification e-mail a trigger produced, sent or still waiting.
    /// </summary>
    public class Notification
    {
        [Key]
        public long NotificationId { get; set; }

        public string BackupClientVersionNumber { get; set; }

        public long JobId { get; set; }

        public long ActionId { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public bool IsBodyHtml { get; set; }

        public string RecipientTo { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Nullable, unlike CreatedDate, so a notification can exist without a send time.
        /// </summary>
        public DateTime? SentDateTime { get; set; }
    }
}
