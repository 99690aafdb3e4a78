using Microsoft.AspNet.OData;
using Newtonsoft.Json;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// OData value wrapper with jobs context.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ODataValueWithJobsContext<T> : ODataValue<T>
    {
        /// <summary>
        /// OData value wrapper with jobs context.
        /// </summary>
        /// <param name="applicationBaseUrl"></param>
        public ODataValueWithJobsContext(string applicationBaseUrl)
        {
            // The value is the base URL joined to the metadata path. The caller passes a base URL
            // with no trailing slash.
            ODataContext = applicationBaseUrl + "/api/$metadata#Jobs";
        }

        /// <summary>
        /// OData context.
        /// </summary>
        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
