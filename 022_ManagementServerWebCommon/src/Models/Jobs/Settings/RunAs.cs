/*
 * Abstract run-as base whose JSON converter chooses between the logged-in-user and explicit-user
 * subtypes from the discriminator. Each JsonInheritance string matches that subclass's OdataType
 * constant, and both types are also listed as KnownType.
 */
using Newtonsoft.Json;
using ManagementServer.Web.Common.Serialization;
using NJsonSchema.Converters;
using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [KnownType(typeof(RunAsLoggedInUser))]
    [KnownType(typeof(RunAsUser))]
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritance("#RunAs.RunAsLoggedInUser", typeof(RunAsLoggedInUser))]
    [JsonInheritance("#RunAs.RunAsUser", typeof(RunAsUser))]
    public abstract class RunAs
    {
    }
}
