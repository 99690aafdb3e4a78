/*
 * Extends the Amazon S3 compatible account model with an @odata.context property, so the
 * documentation example carries a context link like a single-entity response. The constructor
 * builds that link from the base URL.
 */
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse : AmazonS3CompatibleCloudStorageAccount
    {
        public AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#CloudStorageAccounts/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount/$entity";
        }

        [JsonProperty("@odata.context")]
        public string ODataContext { get; internal set; }
    }
}
