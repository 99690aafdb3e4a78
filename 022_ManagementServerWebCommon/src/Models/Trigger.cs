/*
 * Notification trigger entity; its ActionId is the key Notification.ActionId refers to. It holds
 * the recipient and message template, the timing fields, audit fields, and the groups, agents and
 * job statuses it applies to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// A notification trigger: who gets mailed, how often, and for which groups, agents and job
    /// results.
    /// </summary>
    public class Trigger
    {
        [Key]
        public long ActionId { get; set; }

        public long UserId { get; set; }

        public string ActionTypeName { get; set; }

        /// <summary>
        /// Held as a string, not as a key of the NotificationIntervalType entity.
        /// </summary>
        public string NotificationIntervalType { get; set; }

        public DateTime? NotificationTime { get; set; }

        public string NotificationDayOfTheWeek { get; set; }

        /// <summary>
        /// Nullable int, whereas DayOfTheMonth.Day is a byte; both describe a day of the month.
        /// </summary>
        public int? NotificationDayOfTheMonth { get; set; }

        public string RecipientTo { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public bool IsBodyHtml { get; set; }

        public DateTime CreatedDate { get; set; }

        public long CreatedBy { get; set; }

        public DateTime ModifiedDate { get; set; }

        public long ModifiedBy { get; set; }

        public DateTime LastRunDateTime { get; set; }

        public ICollection<Group> Groups { get; set; }

        public ICollection<Agent> Agents { get; set; }

        public ICollection<JobStatus> JobStatuses { get; set; }
    }
}
