/*
 * Encryption algorithms. None is 0 and Blowfish is 1, then AES128 jumps to 9, which makes AES192
 * 10 and AES256 11. Only the AES members carry hyphenated EnumMember names.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [JsonConverter(typeof(StringEnumConverter))]
    [DataContract]
    public enum EncryptionType
    {
        None,
        Blowfish,
        [EnumMember(Value = "AES-128")]
        AES128 = 9,
        [EnumMember(Value = "AES-192")]
        AES192,
        [EnumMember(Value = "AES-256")]
        AES256
    }
}
