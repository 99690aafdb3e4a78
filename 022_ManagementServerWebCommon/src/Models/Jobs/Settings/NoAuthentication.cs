/*
 * Email server authentication subtype carrying only its OData type string.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class NoAuthentication : EmailServerAuthentication
    {
        public const string OdataType = "#EmailServerAuthentication.NoAuthentication";
    }
}
