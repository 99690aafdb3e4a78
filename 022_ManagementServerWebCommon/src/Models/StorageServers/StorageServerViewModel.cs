/*
 * Form model for a storage server, with a required API URL, address and port.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Database.Model;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    public class StorageServerViewModel
    {
        public long StorageServerId { get; set; }
        [Display(Name = "API URL")]
        [Required]
        public Uri Url { get; set; }
        [Required]
        [Display(Name = "Address")]
        public string ServerAddress { get; set; }
        /// <summary>
        /// As a ushort, the port is limited to the range 0 to 65535.
        /// </summary>
        [Required]
        [Display(Name = "Port")]
        public ushort ServerPort { get; set; }
    }
}
