/*
 * Flat display row for a storage server: its id, name, URL and display type, plus nullable used
 * bytes and when that calculation completed.
 */
using ManagementServer.Web.Common.Models.StorageServers;
using System;

namespace ManagementServer.Web.Razor.Models.StorageServers
{
    public class StorageServerViewModel
    {
        public long StorageServerId { get; set; }

        public string Name { get; set; }

        public string Url { get; set; }

        public string DisplayType { get; set; }

        public decimal? UsedBytes { get; set; }

        public DateTime? UsedBytesLastCalculationCompleted { get; set; }
    }
}
