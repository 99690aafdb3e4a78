/*
 * Read model of a cloud storage account: its key, user name, license key, and usage and quota
 * figures. Most optional members set NullValueHandling.Ignore, so Newtonsoft leaves them out of
 * the JSON when they are null. QuotaStatus has no such setting and is written by name through a
 * string enum converter.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public interface ICloudStorageAccount
    {
        /// <summary>
        /// Marked as the entity key for data annotation consumers.
        /// </summary>
        [Key]
        long CloudStorageAccountId { get; set; }

        [Display(Name = ResourceKeys.SharedResources.UserName, ResourceType = typeof(SharedResources))]
        string UserName { get; set; }

        [Display(Name = ResourceKeys.SharedResources.BackupClientLicenseKey, ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        string BackupClientLicenseKey { get; set; }

        /// <summary>
        /// It is a decimal rather than a long, matching the nullable decimal results of the used
        /// space calculator.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        decimal? UsedBytes { get; set; }

        /// <summary>
        /// This and the next two timestamps record when the usage calculation last started, last
        /// completed and was restarted. Each one is nullable, so it can be unset until that event
        /// happens.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        DateTime? UsedBytesLastCalculationStarted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        DateTime? UsedBytesLastCalculationCompleted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        DateTime? UsedBytesCalculationRestarted { get; set; }

        /// <summary>
        /// The quota is given in bytes here, while the account creation models take it in
        /// gigabytes.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        long? QuotaBytes { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        QuotaStatus? QuotaStatus { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        double? QuotaPercent { get; set; }
    }
}
