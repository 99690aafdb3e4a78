// Stands in for Microsoft.AspNet.OData.ODataValue<T> of Microsoft.AspNetCore.OData.Versioning.ApiExplorer: the
// shape of an OData response whose payload is under "value", as API descriptions name it.
using Newtonsoft.Json;

namespace Microsoft.AspNet.OData
{
    public class ODataValue<T>
    {
        [JsonProperty("value")]
        public T Value { get; set; }
    }
}
