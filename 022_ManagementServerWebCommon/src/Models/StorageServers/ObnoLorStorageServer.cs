/*
 * Concrete storage server type holding backup server connection fields, an enrollment switch,
 * group quota settings, and per-user account, license, quota, restore window, storage path and
 * grace-period deletion settings. The base StorageServer's JsonInheritance attribute pairs the
 * OdataType constant with this class, so OdataTypeJsonInheritanceConverter can map JSON carrying
 * that value to this type. Every enum property uses StringEnumConverter, so it is written and read
 * as its member name rather than its number. Percent, computer-count, restore-window and
 * grace-period values are Int16, ranging from -32768 to 32767.
 */
using System;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.StorageServers
{
    /// <summary>
    /// Storage server whose settings are applied to users and groups enrolled on a ObnoLor backup
    /// server.
    /// </summary>
    public class ObnoLorStorageServer : StorageServer
    {
        /// <summary>
        /// StorageServer's JsonInheritance attribute reads this constant, so changing it changes
        /// the value JSON must carry to deserialize as this type.
        /// </summary>
        public const string OdataType = "#StorageServer.ObnoLorStorageServer";

        public const string StorageServerType = "StorageServer.ObnoLorStorageServer";

        public const string DisplayType = "ObnoLor Storage Server";

        #region Backup Server Connection

        public string Url { get; set; }

        public string ServerAddress { get; set; }

        public int ServerPort { get; set; }

        #endregion

        #region Enrollment

        public bool Enabled { get; set; }

        #region Backup Server Enrollment Group

        public string Group { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public GroupStatus GroupStatus { get; set; }

        public int GroupQuotaInMegabytes { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public GroupQuotaSetting GroupQuotaSetting { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuotaAction GroupAtQuotaAction { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuotaAction GroupNearQuotaAction { get; set; }

        public Int16 GroupNearQuotaPercent { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuotaAction GroupOverQuotaAction { get; set; }

        public Int16 GroupOverQuotaPercent { get; set; }

        #endregion

        #region Backup Server Enrollment User

        /// <summary>
        /// The user enrollment enums below are serialized by name, like the group ones; renaming an
        /// enum member changes the JSON text sent and accepted.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public AccountStatus AccountStatus { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuotaAction AtQuotaAction { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public LicenseStatus LicenseStatus { get; set; }

        // NOTE: It’s commonly accepted that we shouldn’t use Boolean properties in an API, 
        // but the following would be interpreted as backup server settings DataSecurityType.MasterUserKey 
        // and DataSecurityType.UserPassword:
        public bool DataCanBeRestoredUsingMasterDecryptionKey { get; set; }

        public bool MultipleComputersAllowed { get; set; }

        public Int16 MaximumNumberOfComputers { get; set; }

        public bool RestrictDataToPrimaryStorage { get; set; }

        /// <summary>
        /// User quota is an int count of megabytes, like GroupQuotaInMegabytes above.
        /// </summary>
        public int QuotaInMegabytes { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuotaSetting QuotaSetting { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuotaAction NearQuotaAction { get; set; }

        public Int16 NearQuotaPercent { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public QuotaAction OverQuotaAction { get; set; }

        public Int16 OverQuotaPercent { get; set; }

        public Int16 RestoreWindowLength { get; set; }

        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public RestoreWindowType RestoreWindowType { get; set; }

        public string PrimaryStoragePath { get; set; }

        public bool DeleteAccountAfterGracePeriod { get; set; }

        public Int16 DeleteAccountAfterGracePeriodDays { get; set; }

        public bool CreateStorageServerGroupForEachUser { get; set; }

        #endregion

        public bool DisplayTermsAndConditions { get; set; }

        #endregion
    }
}
