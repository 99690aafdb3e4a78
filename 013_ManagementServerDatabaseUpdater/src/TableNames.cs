namespace ManagementServer.Database.Updater
{
    /// <summary>
    /// Class containing table names
    /// </summary>
    public class TableNames
    {
        /// <summary>
        /// Name of the users table
        /// </summary>
        public const string Users = "users";

        /// <summary>
        /// Name of the agents table
        /// </summary>
        public const string Agents = "agents";

        /// <summary>
        /// Name of the policy table
        /// </summary>
        public const string Policy = "policy";

        /// <summary>
        /// Name of the version table
        /// </summary>
        public const string Version = "version";
    }
}
