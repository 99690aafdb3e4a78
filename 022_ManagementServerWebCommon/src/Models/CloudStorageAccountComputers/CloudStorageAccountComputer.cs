/*
 * Plain data model for a computer linked to a user in cloud storage, with creation and
 * modification times.
 */
namespace ManagementServer.Web.Common.Models.CloudStorageAccountComputers
{
    public class CloudStorageAccountComputer
    {
        public long CloudStorageAccountComputerId { get; set; }

        public long UserId { get; set; }

        public string ComputerName { get; set; }

        public string FriendlyName { get; set; }

        public System.DateTime Created { get; set; }

        public System.DateTime Modified { get; set; }
    }
}
