namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// The status of the agent.
    /// </summary>
    public class AgentStatus
    {
        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public long Count { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public string Status { get; set; }
    }
}
