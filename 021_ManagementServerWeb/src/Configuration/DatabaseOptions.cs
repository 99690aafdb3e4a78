/*
 * Holds the management server database setting and its provider name as plain strings.
 */
namespace ManagementServer.Web.Configuration
{
    public class DatabaseOptions
    {
        public string ManagementServerDatabase { get; set; }

        public string ManagementServerDatabase_ProviderName { get; set; }
    }
}
