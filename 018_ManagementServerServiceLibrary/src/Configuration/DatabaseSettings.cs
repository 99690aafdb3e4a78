/*
 * Holds an optional database command timeout in seconds, where null means none was set.
 */
namespace ManagementServer.Service.Library.Configuration
{
    public class DatabaseSettings
    {
        public int? CommandTimeoutInSeconds { get; set; }
    }
}
