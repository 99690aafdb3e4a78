/*
 * Combinable file attribute flags, one bit per member: ReadOnly is 1, Hidden 2 and System 4, so
 * Hidden | System is 6. Only ReadOnly has a hyphenated EnumMember name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [Flags]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum FileAttributes
    {
        [EnumMember(Value = "Read-only")]
        ReadOnly = 1,
        Hidden = 1 << 1,
        System = 1 << 2
    }
}
