/*
 * Carries terms and conditions text to a view for display.
 */
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
    public class TermsAndConditionsViewModel : BaseViewModel
    {
        public string TermsAndConditions { get; set; }
    }
}
