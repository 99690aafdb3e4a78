/*
 * Models a notification action: its owner, how often it fires, its mail content, and the agents,
 * groups and job statuses it covers. Two unmapped properties turn the loaded day-of-month and
 * day-of-week rows into plain values, with defaults when those rows are absent.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;

    [Table("actions")]
    public partial class action
    {
        /// <summary>
        /// Every collection starts empty, so callers can add members to a new action without null
        /// checks.
        /// </summary>
        public action()
        {
            this.agents = new HashSet<agent>();
            this.groups = new HashSet<group>();
            this.jobStatuses = new HashSet<job_status>();
            this.notifications = new HashSet<notification>();
        }
    
        public long ActionId { get; set; }
        public long UserId { get; set; }
        public long ActionTypeId { get; set; }
        public long NotificationIntervalTypeId { get; set; }
        public Nullable<System.DateTime> NotificationTime { get; set; }
        public Nullable<long> NotificationDayOfTheWeekId { get; set; }
        public Nullable<long> NotificationDayOfTheMonthId { get; set; }
        /// <summary>
        /// Accepts an empty recipient but not null, up to 100 characters.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(100)]
        public string RecipientTo { get; set; }
        [StringLength(200)]
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool IsBodyHtml { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public long CreatedBy { get; set; }
        public System.DateTime ModifiedDate { get; set; }
        public long ModifiedBy { get; set; }
        public System.DateTime LastRunDateTime { get; set; }
    
        public virtual ICollection<agent> agents { get; set; }
        public virtual ICollection<group> groups { get; set; }
        public virtual ICollection<job_status> jobStatuses { get; set; }
        public virtual action_types action_types { get; set; }
        public virtual days_of_the_month days_of_the_month { get; set; }
        public virtual days_of_the_week days_of_the_week { get; set; }
        public virtual notification_interval_types notification_interval_types { get; set; }
        public virtual user user { get; set; }
        public virtual user user1 { get; set; }
        public virtual user user2 { get; set; }
        public virtual ICollection<notification> notifications { get; set; }

        [NotMapped]
        public int DayOfTheMonth
        {
            get
            {
                // Falls back to day 1 when the day-of-month row is not set or not loaded.
                int day = 1;
                if (days_of_the_month != null)
                {
                    day = days_of_the_month.Day;
                }

                return day;
            }
        }

        [NotMapped]
        public DayOfWeek DayOfTheWeek
        {
            get
            {
                DayOfWeek day;
                if (days_of_the_week != null)
                {
                    // Enum.Parse matches the stored name case-sensitively. "Friday" gives
                    // DayOfWeek.Friday, while "friday" or an unknown name throws
                    // ArgumentException, and a numeric string such as "5" also parses, to Friday.
                    day = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), days_of_the_week.Name);
                }
                else
                {
                    // With no stored day, the current thread's culture decides: for example Sunday
                    // under en-US and Monday under de-DE.
                    day = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                }

                return day;
            }
        }
    }
}
