using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Json serializable class used to specify that a backup job should execute daily.
    /// </summary>
    [DataContract(Name = "DailyTrigger", Namespace = "http://alsanix/managementserver")]
    public class DailyTrigger : OneTimeTrigger
    {
        /// <summary>
        /// Gets or sets the number of days between job executions.
        /// </summary>
        [DataMember]
        public int Days { get; set; }

        /// <summary>
        /// Gets or sets the days of week.
        /// </summary>
        /// <value>The days of week.</value>
        [DataMember]
        public DaysOfWeek DaysOfWeek { get; set; }
    }
}
