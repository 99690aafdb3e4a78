/*
 * Extends the ObnoLor account model with an @odata.context property, built from the base URL in
 * the constructor, so the documentation example matches a single-entity OData response. The JSON
 * property name carries the OData key.
 */
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class ObnoLorCloudStorageAccountDetailsExampleResponse : ObnoLorCloudStorageAccount
    {
        public ObnoLorCloudStorageAccountDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#CloudStorageAccounts/CloudStorageAccount.ObnoLorCloudStorageAccount/$entity";
        }

        [JsonProperty("@odata.context")]
        public string ODataContext { get; internal set; }
    }
}
