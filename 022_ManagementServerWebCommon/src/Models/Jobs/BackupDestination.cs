namespace ManagementServer.Web.Common.Models.Jobs
{
    /// <summary>
    /// A destination entry as reported by the agent for browsing.
    /// </summary>
    public class BackupDestination
    {
        /// <summary>
        /// Name of the destination.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Path of the destination.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// True if the destination can be expanded.
        /// </summary>
        public bool Expandable { get; set; }
    }
}
