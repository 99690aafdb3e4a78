/*
 * Operating system role that Json.NET serializes as its EnumMember text, so DomainController is
 * written as "Domain Controller". DataContract serialization uses the same strings, and the
 * Display names match them.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Common
{
    // Note that 0 is ProductUnknown, so is not defined here
    [JsonConverter(typeof(StringEnumConverter))]
    [DataContract]
    public enum OperatingSystemProductType
    {
        [Display(Name = "Workstation")]
        [EnumMember(Value = "Workstation")]
        Workstation = 1,

        [Display(Name = "Domain Controller")]
        [EnumMember(Value = "Domain Controller")]
        DomainController = 2,

        [Display(Name = "Server")]
        [EnumMember(Value = "Server")]
        Server = 3
    }
}
