/*
 * Describes one ObnoLor cloud storage account as a subclass of CloudStorageAccount, carrying its
 * storage server, group, quota, restore window, license, storage path and computer settings.
 * Newtonsoft.Json attributes shape its JSON. Nullable members marked to ignore nulls are left out
 * when unset, and enum members are written by name. Non-nullable members such as StorageServerId,
 * CpuUtilizationPercent and the boolean flags are always written, even at their defaults.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Attributes.OData;
using ManagementServer.Web.Common.Models.CloudStorageAccountComputers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class ObnoLorCloudStorageAccount : CloudStorageAccount
    {
        /// <summary>
        /// OData type annotation for this subtype, in the '#'-prefixed form OData uses for derived
        /// types.
        /// </summary>
        public const string OdataType = "#CloudStorageAccount.ObnoLorCloudStorageAccount";
        public const string DisplayType = "ObnoLor Cloud Storage Account";

        public ObnoLorCloudStorageAccount()
        {
            // Defaults to 100 so that an account that never sets this value serializes as 100
            // rather than the short default of 0.
            CpuUtilizationPercent = 100;
        }

        public long StorageServerId { get; set; }

        /// <summary>
        /// Non-nullable and without ignore handling, so it is always serialized and reads false
        /// until set.
        /// </summary>
        public bool StorageServerUserExists { get; set; }

        public long GroupId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string GroupName { get; set; }

        /// <summary>
        /// Omitted from JSON while null, so an unset password produces no key at all.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [SerializeAsNullValue]
        public string Password { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastBackupDate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? FreeBytes { get; set; }

        public short CpuUtilizationPercent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Enabled { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public AccountStatus? AccountStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? MasterKeyAccess { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? MultipleComputersAllowed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public short? NumberOfComputers { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public QuotaSetting? QuotaSetting { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public short? NearQuotaPercent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public QuotaAction? NearQuotaAction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public QuotaAction? AtQuotaAction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public short? OverQuotaPercent { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public QuotaAction? OverQuotaAction { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public short? RestoreWindowLength { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public RestoreWindowType? RestoreWindowType { get; set; }

        /// <summary>
        /// Null omits the key, but an empty collection is still written as an empty JSON array.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual ICollection<CloudStorageAccountComputer> Computers { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public LicenseStatus? LicenseStatus { get; set; }

        /// <summary>
        /// Unlike PrimaryStoragePath, this id is not nullable, so it is written as 0 when never
        /// assigned.
        /// </summary>
        public long PrimaryStorageId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PrimaryStoragePath { get; set; }

        public bool MultipleStorageEnabled { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string UserDataDirectory { get; set; }

        public bool UserOwnsDevice { get; set; }

        /// <summary>
        /// These two flags always appear in JSON, false unless set.
        /// </summary>
        public bool RequireEnterPassword { get; set; }
    }
}
