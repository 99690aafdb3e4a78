using Microsoft.AspNet.OData;
using Newtonsoft.Json;

namespace ManagementServer.Web.SwaggerExamples
{
    /// <summary>
    /// OData value wrapper with roles context.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ODataValueWithRolesContext<T> : ODataValue<T>
    {
        /// <summary>
        /// OData value wrapper with roles context.
        /// </summary>
        /// <param name="applicationBaseUrl"></param>
        public ODataValueWithRolesContext(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#Roles";
        }

        /// <summary>
        /// OData context.
        /// </summary>
        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
