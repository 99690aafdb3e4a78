/*
 * Email settings subtype that carries only its OData type string.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class NoEmailNotifications : BaseEmailSettings
    {
        public const string OdataType = "#Email.NoEmailNotifications";
    }
}
