/*
 * Abstract base for storage servers with polymorphic JSON: the JsonInheritance attributes pair
 * each subclass's OdataType constant with its type for OdataTypeJsonInheritanceConverter, and
 * KnownType lists the same two subclasses for DataContract serializers. The terms text, used-byte
 * count and its three calculation timestamps are left out of JSON while null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Serialization;
using Newtonsoft.Json;
using NJsonSchema.Converters;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritance(AmazonS3CompatibleStorageServer.OdataType, typeof(AmazonS3CompatibleStorageServer))]
    [JsonInheritance(ObnoLorStorageServer.OdataType, typeof(ObnoLorStorageServer))]
    [KnownType(typeof(AmazonS3CompatibleStorageServer))]
    [KnownType(typeof(ObnoLorStorageServer))]
    public abstract class StorageServer
    {
        public StorageServer()
        {
            // ShouldSerializeCloudStorageAccounts reads Count, so the collection starts as an
            // empty list rather than null.
            this.CloudStorageAccounts = new List<ICloudStorageAccount>();
        }

        /// <summary>
        /// Key marks StorageServerId as the entity key for consumers that read data annotations.
        /// </summary>
        [Key]
        public long StorageServerId { get; set; }

        [Display(Name = "Default", ResourceType = typeof(SharedResources))]
        public bool IsDefault { get; set; }

        [Display(Name = "UserIsRequiredToEnterBackupClientLicenseKey", ResourceType = typeof(SharedResources))]
        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        [Display(Name = "TermsAndConditions", ResourceType = typeof(SharedResources))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string TermsAndConditions { get; set; }

        /// <summary>
        /// JsonIgnore overrides the JsonProperty setting, so Newtonsoft.Json neither writes nor
        /// reads this collection.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonIgnore]
        public ICollection<ICloudStorageAccount> CloudStorageAccounts { get; set; }

        #region Read-only Properties

        /// <summary>
        /// Gets value of the number of bytes used in this storage server.
        /// </summary>
        /// <remarks>
        /// <para>OData v4.01, CAPABILITY NOT SUPPORTED. OData v4.01 does not support decimal data type.</para>
        /// <para>Newtonsoft.Json, SERVER v11.0.0, DECIMAL TO STRING FORMATTING isn’t affected by CurrentCulture, it uses InvariantCulture. Could help for older Agents.</para>
        /// </remarks>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalJsonConverter))]
        public decimal? UsedBytes { get; set; }

        /// <summary>
        /// Like UsedBytes, each of these nullable timestamps is dropped from the JSON output while
        /// it has no value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UsedBytesLastCalculationStarted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UsedBytesLastCalculationCompleted { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UsedBytesCalculationRestarted { get; set; }

        #endregion

        #region Synchronization

        /// <summary>
        /// Uses the ShouldSerialize&lt;PropertyName&gt; naming pattern Newtonsoft.Json looks for;
        /// for example, Count 0 returns false and Count 2 returns true.
        /// </summary>
        public bool ShouldSerializeCloudStorageAccounts()
        {
            return this.CloudStorageAccounts.Count > 0;
        }

        #endregion

        
    }
}
