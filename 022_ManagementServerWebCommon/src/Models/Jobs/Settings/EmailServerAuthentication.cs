/*
 * Abstract root for SMTP authentication settings; discriminators select Authentication or
 * NoAuthentication, and CustomEmailServer checks this property with an inheritance validator.
 */
using Newtonsoft.Json;

using NJsonSchema.Converters;

using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [KnownType(typeof(Authentication))]
    [KnownType(typeof(NoAuthentication))]
    [JsonConverter(typeof(Serialization.OdataTypeJsonInheritanceConverter))]
    [JsonInheritance("#EmailServerAuthentication.Authentication", typeof(Authentication))]
    [JsonInheritance("#EmailServerAuthentication.NoAuthentication", typeof(NoAuthentication))]
    public abstract class EmailServerAuthentication
    {
    }
}
