/*
 * Shows a storage server's API URL, address and port, all three required.
 */
using ManagementServer.Web.Common.Serialization;
using ManagementServer.Web.Models.Attributes;
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.StorageServers
{
    public class StorageServerViewModel : BaseViewModel
    {
        public long StorageServerId { get; set; }

        [Display(Name = "API URL")]
        [Required]
        public Uri Url { get; set; }
        [Required]
        [Display(Name = "Address")]
        public string ServerAddress { get; set; }
        /// <summary>
        /// The ushort type limits the port to 0 through 65535.
        /// </summary>
        [Required]
        [Display(Name = "Port")]
        public ushort ServerPort { get; set; }
    }
}
