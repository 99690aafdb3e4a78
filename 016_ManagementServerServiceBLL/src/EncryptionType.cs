/*
 * File backup ciphers with explicit, non-contiguous byte values; JSON carries the names, so
 * renaming a member changes what is written and read.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Service.BLL
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EncryptionType : byte
    {
        None = 0,
        Blowfish = 1,
        AES128 = 9,
        AES192 = 10,
        AES256 = 11,
    }
}
