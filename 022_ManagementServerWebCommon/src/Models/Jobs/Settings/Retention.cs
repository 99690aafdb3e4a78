/*
 * Abstract retention base whose JSON converter picks the concrete subtype from the OData type
 * discriminator. Each JsonInheritance string matches that subclass's OdataType constant, and the
 * same four types are listed as KnownType. A new subtype needs an entry in both lists.
 */
using Newtonsoft.Json;
using ManagementServer.Web.Common.Serialization;
using NJsonSchema.Converters;
using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [KnownType(typeof(InfiniteRetention))]
    [KnownType(typeof(RetentionWithDays))]
    [KnownType(typeof(RetentionWithMonths))]
    [KnownType(typeof(RetentionWithYears))]
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritance("#Retention.InfiniteRetention", typeof(InfiniteRetention))]
    [JsonInheritance("#Retention.RetentionWithDays", typeof(RetentionWithDays))]
    [JsonInheritance("#Retention.RetentionWithMonths", typeof(RetentionWithMonths))]
    [JsonInheritance("#Retention.RetentionWithYears", typeof(RetentionWithYears))]
    public abstract class Retention
    {
    }
}
