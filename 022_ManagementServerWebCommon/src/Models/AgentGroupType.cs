/*
 * Tells a group apart from a single agent. Each member carries an EnumMember value that is the
 * same as its member name.
 */
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ManagementServer.Web.Common.Models
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AgentGroupType
    {
        [EnumMember(Value = "Group")]
        Group,
        [EnumMember(Value = "Agent")]
        Agent
    }
}
