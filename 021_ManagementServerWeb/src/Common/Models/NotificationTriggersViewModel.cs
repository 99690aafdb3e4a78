namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// The notification triggers page: the lookup lists its trigger editor offers (job statuses,
    /// interval kinds, days of the month and of the week). The page is the web server's own, so
    /// the model stands here rather than in 022.
    /// </summary>
    public class NotificationTriggersViewModel
    {
        public Jobs.JobStatus[] JobStatuses { get; set; }

        public NotificationIntervalType[] NotificationIntervalTypes { get; set; }

        public DayOfTheMonth[] DaysOfTheMonth { get; set; }

        public DayOfTheWeek[] DaysOfTheWeek { get; set; }
    }
}
