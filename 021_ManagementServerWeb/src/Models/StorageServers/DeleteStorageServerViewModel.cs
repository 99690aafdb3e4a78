/*
 * Carries a storage server's id together with its API URL, address and port, labelled for display
 * on a delete view.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.StorageServers
{
    public class DeleteStorageServerViewModel : BaseViewModel
    {
        public long StorageServerId { get; set; }

        [Display(Name = "API URL")]
        public Uri Url {get; set;}

        [Display(Name = "Server address")]
        public string ServerAddress { get; set; }

        [Display(Name = "Server port")]
        public ushort ServerPort { get; set; }

    }
}
