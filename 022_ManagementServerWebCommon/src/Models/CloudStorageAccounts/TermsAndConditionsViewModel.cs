/*
 * Carries one string of terms and conditions text as a view model.
 */
namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class TermsAndConditionsViewModel
    {
        public string TermsAndConditions { get; set; }
    }
}
