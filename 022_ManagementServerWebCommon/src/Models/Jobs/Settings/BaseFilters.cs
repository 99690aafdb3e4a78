/*
 * Abstract root for job filter settings; the "#Filters.Filters" and "#Filters.NoFilters"
 * discriminators pick the subclass, and KnownType lists both.
 */
using Newtonsoft.Json;

using NJsonSchema.Converters;

using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    [KnownType(typeof(Filters))]
    [KnownType(typeof(NoFilters))]
    [JsonConverter(typeof(Serialization.OdataTypeJsonInheritanceConverter))]
    [JsonInheritance("#Filters.Filters", typeof(Filters))]
    [JsonInheritance("#Filters.NoFilters", typeof(NoFilters))]
    public abstract class BaseFilters
    {
    }
}
