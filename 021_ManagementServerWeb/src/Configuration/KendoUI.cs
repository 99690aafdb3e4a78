/*
 * Fixes the Kendo UI version and derives its app-relative CSS folder from it, giving
 * ~/css/kendo/2023.1.117.
 */
namespace ManagementServer.Web.Configuration
{
    public class KendoUI
    {
        public const string Version = "2023.1.117";

        public static string RelativeCssPath
        {
            get { return $"~/css/kendo/{Version}"; }
        }
    }
}
