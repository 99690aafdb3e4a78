/*
 * Polymorphic JSON shape of a cloud storage account, shared by its subtypes. A custom converter
 * with JsonInheritance attributes maps a discriminator string to the concrete subclass, and
 * KnownType registers the same subclasses for data contract serialization. Every optional value is
 * nullable and is left out of JSON output when null, so a response carries only the fields that
 * were set.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.AmazonS3Compatible;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NJsonSchema.Converters;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    /// <summary>
    /// Adding a subtype needs both a KnownType and a JsonInheritance entry; the discriminator
    /// strings here are literals rather than nameof expressions, so renaming a subclass does not
    /// change them.
    /// </summary>
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [KnownType(typeof(AmazonS3CompatibleCloudStorageAccount))]
    [KnownType(typeof(ObnoLorCloudStorageAccount))]
    [JsonInheritance("#CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount", typeof(AmazonS3CompatibleCloudStorageAccount))]
    [JsonInheritance("#CloudStorageAccount.ObnoLorCloudStorageAccount", typeof(ObnoLorCloudStorageAccount))]
    public abstract class CloudStorageAccount : ICloudStorageAccount
    {
        [Key]
        public long CloudStorageAccountId { get; set; }

        [Display(Name = nameof(SharedResources.UserName), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string UserName { get; set; }

        [Display(Name = nameof(SharedResources.BackupClientLicenseKey), ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackupClientLicenseKey { get; set; }

        /// <summary>
        /// Held as a decimal rather than a long, and written through a custom converter instead of
        /// Newtonsoft's default decimal handling.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalJsonConverter))]
        public decimal? UsedBytes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UsedBytesLastCalculationStarted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UsedBytesLastCalculationCompleted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UsedBytesCalculationRestarted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ExpirationDate { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? DaysUntilExpiration { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? QuotaBytes { get; set; }

        /// <summary>
        /// Written as the enum member's name rather than its number, and left out when null.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public QuotaStatus? QuotaStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public double? QuotaPercent { get; set; }
    }
}
