/*
 * Maps one row of the notifications table as an Entity Framework entity: a message with subject,
 * body and recipient, tied to a job_history row and an action through the JobId and ActionId
 * foreign keys.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("notifications")]
    public class notification
    {
        [Key]
        public long NotificationId { get; set; }

        [StringLength(50)]
        public string BackupClientVersionNumber { get; set; }

        /// <summary>
        /// The attribute names the job navigation property, so JobId refers to a job_history row.
        /// </summary>
        [ForeignKey("job")]
        public long JobId { get; set; }

        [ForeignKey("action")]
        public long ActionId { get; set; }

        [StringLength(200)]
        public string Subject { get; set; }

        public string Body { get; set; }

        public bool IsBodyHtml { get; set; }

        /// <summary>
        /// Null is rejected, but an empty recipient up to 100 characters passes.
        /// </summary>
        [Required(AllowEmptyStrings=true)]
        [StringLength(100)]
        public string RecipientTo { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Nullable, unlike CreatedDate, so a row can exist with no send time.
        /// </summary>
        public DateTime? SentDateTime { get; set; }

        public virtual action action { get; set; }
        public virtual job_history job { get; set; }
    }
}
