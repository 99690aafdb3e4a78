namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// Represents the view model for the agents (i.e. devices) and groups.
    /// </summary>
    public class AgentsAndGroupsViewModel
    {
        /// <summary>
        /// Gets or sets the current group's name.
        /// </summary>
        /// <value>
        /// The current group's name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the current group's description.
        /// </summary>
        /// <value>
        /// The current group's description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the notify group created successfully key.
        /// </summary>
        /// <value>
        /// The notify group created successfully key.
        /// </value>
        public string NotifyGroupCreatedSuccessfully { get; set; }
    }
}
