/*
 * Run-as subtype with no credentials, only its OData type string.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class RunAsLoggedInUser : RunAs
    {
        public const string OdataType = "#RunAs.RunAsLoggedInUser";
    }
}
