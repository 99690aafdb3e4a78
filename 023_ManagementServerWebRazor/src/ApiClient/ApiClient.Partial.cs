// Hand-written half of the NSwag-generated ApiClient (ApiClient.cs, from ApiClient.nswag): the client owns the
// HttpClient the factory builds for it (pages dispose it in using blocks), and the OData collections carry the
// @odata.count the server adds when $count=true.
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiClient
{
    public partial class ApiClient
    {
        public void Dispose()
        {
            _httpClient.Dispose();
        }
    }

    public partial class ODataValueOfIEnumerableOfAgent
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfAgentGroup
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfAmazonS3CompatibleCloudStorageAccount
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfAmazonS3CompatibleStorageServer
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfApplicationSetting
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfBackupClientSetupInstaller
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfBackupDestination
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfBackupSource
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfCloudStorageAccount
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfGroup
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfGroupNote
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfGroupSoftwarePublisherCertificate
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfJob
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfObnoLorStorageServer
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfRole
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfStorageServer
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfStorageServerGroup
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfUser
    {
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }
}
