/*
 * One update entry deserialized from the server's JSON list; the query sorts on ProductVersion,
 * descending, to pick the newest.
 */
using System;

namespace ManagementServer.ApplicationUpdateServerClient
{
    public class ProductUpdate
    {
        public string ReleaseChannel { get; set; }
        public string ProductCompanyName { get; set; }
        public string ProductName { get; set; }
        public Version ProductVersion { get; set; }
        public DateTime ProductReleasedDate { get; set; }
        public string ProductDownloadUrl { get; set; }
        public string ProductInformationUrl { get; set; }
    }
}
