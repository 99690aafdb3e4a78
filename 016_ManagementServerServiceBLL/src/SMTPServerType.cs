/*
 * Mail server choice, ObnoLor (0) or Custom (1), written to JSON by name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Service.BLL
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SMTPServerType : byte
    {
        ObnoLor = 0,
        Custom
    }
}
