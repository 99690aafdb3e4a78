/*
 * Filter settings subtype with no criteria, only its type string.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class NoFilters : BaseFilters
    {
        public const string OdataType = "#Filters.NoFilters";
    }
}
