/*
 * Carries a cloud storage account computer's id and display name to a delete confirmation view and
 * back to the delete action.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ManagementServer.Web.Models.CloudStorageAccountComputers
{
    public class DeleteCloudStorageAccountComputerViewModel : BaseViewModel
    {
        public long CloudStorageAccountComputerId { get; set; }

        [DisplayName("Computer Name")]
        public string ComputerName { get; set; }
    }
}
