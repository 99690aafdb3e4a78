/*
 * One row of a grid that lists a cloud storage account's computers. Each row carries both ids
 * together with the names and timestamps.
 */
using ManagementServer.Web.Common.Serialization;
using System;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
    public class CloudStorageAccountComputersViewModel : BaseViewModel
    {
        public long CloudStorageAccountId { get; set; }
        public long CloudStorageAccountComputerId { get; set; }

        public string ComputerName { get; set; }
        public string FriendlyName { get; set; }

        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
    }
}
