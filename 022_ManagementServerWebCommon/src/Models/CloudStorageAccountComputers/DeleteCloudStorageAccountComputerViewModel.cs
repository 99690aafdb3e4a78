/*
 * Model for confirming a computer deletion: the id selects the record and the name is shown.
 */
using System.ComponentModel;

namespace ManagementServer.Web.Common.Models.CloudStorageAccountComputers
{
    public class DeleteCloudStorageAccountComputerViewModel
    {
        public long CloudStorageAccountComputerId { get; set; }

        [DisplayName("Computer Name")]
        public string ComputerName { get; set; }
    }
}
