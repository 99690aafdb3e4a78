/*
 * Abstract root for the job's email server choice; the "#EmailServer..." discriminator selects
 * ObnoLorEmailServer or CustomEmailServer.
 */
using Newtonsoft.Json;

using NJsonSchema.Converters;

using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [KnownType(typeof(ObnoLorEmailServer))]
    [KnownType(typeof(CustomEmailServer))]
    [JsonConverter(typeof(Serialization.OdataTypeJsonInheritanceConverter))]
    [JsonInheritance("#EmailServer.ObnoLorEmailServer", typeof(ObnoLorEmailServer))]
    [JsonInheritance("#EmailServer.CustomEmailServer", typeof(CustomEmailServer))]
    public abstract class EmailServer
    {
    }
}
