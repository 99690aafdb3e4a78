// Stands in for Microsoft.AspNet.OData.ODataId of Microsoft.AspNetCore.OData.Versioning.ApiExplorer: the body of an
// OData entity reference ($ref), {"@odata.id": "<entity URL>"}.
using System;
using Newtonsoft.Json;

namespace Microsoft.AspNet.OData
{
    public class ODataId
    {
        [JsonProperty("@odata.id")]
        public Uri Value { get; set; }
    }
}
