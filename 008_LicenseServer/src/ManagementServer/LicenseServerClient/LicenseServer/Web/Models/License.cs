using System;

namespace ManagementServer.LicenseServerClient.LicenseServer.Web.Models
{
    /// <summary>
    /// A licence as the licence server's REST API and its web hooks send it.
    /// </summary>
    public class License
    {
        public string LicenseKey { get; set; }
        public LicenseProductType ProductType { get; set; }
        public bool Enabled { get; set; }
        public DateTimeOffset? ExpirationDate { get; set; }
        public DateTimeOffset? DeactivationDate { get; set; }
        public DateTimeOffset? UpgradeExpirationDate { get; set; }
        public int? StorageServerDataStorageQuotaGigabytes { get; set; }
        public int MaximumNumberOfActivations { get; set; }
        public bool UnlimitedActivations { get; set; }
    }
}
