/*
 * Holds the settings for creating an ObnoLor storage server, with each property bounded by
 * DataAnnotations attributes that a validator checks. It derives from the abstract request base.
 * Its OdataType constant is the discriminator that the base class registers, so JSON naming this
 * type is read into this class. The properties cover the server connection, group quota rules,
 * per-account quota and licence rules, the restore window, grace-period deletion and terms
 * display.
 */
namespace ManagementServer.Web.Common.Models.StorageServers
{

public class CreateObnoLorStorageServerRequest : CreateStorageServerRequest
{
	/// <summary>
	/// Discriminator written into JSON for this type. The base class's JsonInheritance attribute
	/// maps it to this class, so changing it changes which payloads deserialize here.
	/// </summary>
	public const string OdataType = "#StorageServer.CreateObnoLorStorageServerRequest";
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.StringLength(2000)]
			[System.ComponentModel.DataAnnotations.Url]
			public string Url { get; set; }
			/// <summary>
			/// Required alone rejects null, empty and whitespace-only strings but sets no length
			/// limit.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			public string ApiKey { get; set; }
			/// <summary>
			/// Capped at 64 characters, with no format check unlike Url.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.StringLength(64)]
			public string ServerAddress { get; set; }
			/// <summary>
			/// 0 to 65535 is the full 16-bit port number range.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(0, 65535)]
			public int ServerPort { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool Enabled { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.StringLength(128)]
			public string Group { get; set; }
			/// <summary>
			/// EnumDataType checks the value against the members GroupStatus defines.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.GroupStatus))]
			public ManagementServer.Common.GroupStatus GroupStatus { get; set; }
			/// <summary>
			/// 2147483647 is int.MaxValue, so this range only rejects negative megabyte counts; 0
			/// passes.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
			public int GroupQuotaInMegabytes { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.GroupQuotaSetting))]
			public ManagementServer.Common.GroupQuotaSetting GroupQuotaSetting { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.QuotaAction))]
			public ManagementServer.Common.QuotaAction GroupAtQuotaAction { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.QuotaAction))]
			public ManagementServer.Common.QuotaAction GroupNearQuotaAction { get; set; }
			/// <summary>
			/// Near is 1 to 99 and over (below) is 101 to 1000, so neither can be 100 and near
			/// always sits below over. For example, 90 and 110 pass, while 100 fails either rule.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(1, 99)]
			public short GroupNearQuotaPercent { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.QuotaAction))]
			public ManagementServer.Common.QuotaAction GroupOverQuotaAction { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(101, 1000)]
			public short GroupOverQuotaPercent { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.AccountStatus))]
			public ManagementServer.Common.AccountStatus AccountStatus { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.QuotaAction))]
			public ManagementServer.Common.QuotaAction AtQuotaAction { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.LicenseStatus))]
			public ManagementServer.Common.LicenseStatus LicenseStatus { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool DataCanBeRestoredUsingMasterDecryptionKey { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool MultipleComputersAllowed { get; set; }
			/// <summary>
			/// 0 passes; the cap of 5000 is well under short's 32767 limit.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(0, 5000)]
			public short MaximumNumberOfComputers { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool RestrictDataToPrimaryStorage { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(0, 2147483647)]
			public int QuotaInMegabytes { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.QuotaSetting))]
			public ManagementServer.Common.QuotaSetting QuotaSetting { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.QuotaAction))]
			public ManagementServer.Common.QuotaAction NearQuotaAction { get; set; }
			/// <summary>
			/// The same 1 to 99 rule as the group near-quota percent, paired with
			/// OverQuotaPercent's 101 to 1000 for the account.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(1, 99)]
			public short NearQuotaPercent { get; set; }
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.QuotaAction))]
			public ManagementServer.Common.QuotaAction OverQuotaAction { get; set; }
			[System.ComponentModel.DataAnnotations.Range(101, 1000)]
			[System.ComponentModel.DataAnnotations.Required]
			public short OverQuotaPercent { get; set; }
			/// <summary>
			/// The minimum of 1 means a zero-length restore window fails validation.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(1, 2000)]
			public short RestoreWindowLength { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.EnumDataType(typeof(ManagementServer.Common.RestoreWindowType))]
			public ManagementServer.Common.RestoreWindowType RestoreWindowType { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public string PrimaryStoragePath { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool DeleteAccountAfterGracePeriod { get; set; }
			/// <summary>
			/// 0 to 32767 is every non-negative short, so only negative day counts fail.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required]
			[System.ComponentModel.DataAnnotations.Range(0, 32767)]
			public short DeleteAccountAfterGracePeriodDays { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool CreateStorageServerGroupForEachUser { get; set; }
			[System.ComponentModel.DataAnnotations.Required]
			public bool DisplayTermsAndConditions { get; set; }
			/// <summary>
			/// AllowEmptyStrings lets an empty string pass while null still fails, so the terms
			/// text may be blank.
			/// </summary>
			[System.ComponentModel.DataAnnotations.Required(AllowEmptyStrings = true)]
			public string TermsAndConditions { get; set; }
}

}
