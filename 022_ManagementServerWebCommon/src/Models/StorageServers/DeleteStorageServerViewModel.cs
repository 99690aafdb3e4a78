/*
 * Carries a storage server's id, API URL, address and port for a delete page; as a ushort,
 * ServerPort holds 0 to 65535.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    public class DeleteStorageServerViewModel
    {
        public long StorageServerId { get; set; }

        [Display(Name = "API URL")]
        public Uri Url { get; set; }

        [Display(Name = "Server address")]
        public string ServerAddress { get; set; }

        [Display(Name = "Server port")]
        public ushort ServerPort { get; set; }
    }
}
