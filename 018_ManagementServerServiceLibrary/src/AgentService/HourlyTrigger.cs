using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Json serializable class used to specify that a backup job should execute hourly.
    /// </summary>
    [DataContract(Name = "HourlyTrigger", Namespace = "http://alsanix/managementserver")]
    public class HourlyTrigger : OneTimeTrigger
    {
        /// <summary>
        /// Gets or sets the number of hours to advance each time the job is scheduled.
        /// </summary>
        [DataMember]
        public int Hours { get; set; }
    }
}
