/*
 * Plain data holder for one computer linked to a cloud storage account, with its names and its
 * created and modified times.
 */
using System;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class CloudStorageAccountComputersViewModel
    {
        public long CloudStorageAccountId { get; set; }

        public long CloudStorageAccountComputerId { get; set; }

        public string ComputerName { get; set; }

        public string FriendlyName { get; set; }

        public DateTime Created { get; set; }

        public DateTime Modified { get; set; }
    }
}
