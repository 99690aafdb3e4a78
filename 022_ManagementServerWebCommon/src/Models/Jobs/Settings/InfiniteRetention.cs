/*
 * Retention subtype with no period, identified by its OData type string.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class InfiniteRetention : Retention
    {
        public const string OdataType = "#Retention.InfiniteRetention";
    }
}
