// Hand-written half of the NSwag-generated ApiClient (ApiClient.cs, from ApiClient.nswag): the client owns the
// HttpClient the factory builds for it (pages dispose it in using blocks), and the OData collections carry the
// @odata.count the server adds when $count=true (Users and GroupNotes as ODataValueWithCount, as the pages
// take them); the three detail calls the pages make with their own view model type.
using Newtonsoft.Json;
using Agent = global::ManagementServer.Web.Common.Models.Agent;
using AmazonS3CompatibleStorageServer = global::ManagementServer.Web.Common.Models.StorageServers.AmazonS3CompatibleStorageServer;
using AmazonS3CompatibleCloudStorageAccount = global::ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount;

namespace ManagementServer.Web.ApiClient
{
    public partial class ApiClient
    {
        public System.Threading.Tasks.Task<Agent> GetAgentAsync(long agentId, System.Threading.CancellationToken cancellationToken = default)
        {
            // The two nulls leave those options of GetAgentDetailsAsync unset, and only the fixed
            // "Devices" argument is given, so every caller sends the same request for a given id.
            return GetAgentDetailsAsync(agentId, null, null, "Devices", cancellationToken);
        }

        public void Dispose()
        {
            // After this the HttpClient is disposed, so any further call through this client
            // throws ObjectDisposedException.
            _httpClient.Dispose();
        }

        public async System.Threading.Tasks.Task<T> GetAmazonS3CompatibleStorageServerAsync<T>(long key, string api_version = null, string select = null, string expand = null, System.Threading.CancellationToken cancellationToken = default)
            where T : AmazonS3CompatibleStorageServer
        {
            // The generated non-generic overload does the request, then As re-reads its result as
            // T. A page can therefore ask for its own subclass of AmazonS3CompatibleStorageServer,
            // but T's extra properties get only what the base-typed object serializes.
            return As<T>(await GetAmazonS3CompatibleStorageServerAsync(key, api_version, select, expand, cancellationToken));
        }

        public async System.Threading.Tasks.Task<T> PatchStorageServerAsync<T>(long key, string prefer = null, AmazonS3CompatibleStorageServer request = null, string api_version = null, string select = null, string expand = null, System.Threading.CancellationToken cancellationToken = default)
            where T : AmazonS3CompatibleStorageServer
        {
            // The request body still goes out as the base type; only the response is converted to
            // T.
            return As<T>(await PatchStorageServerAsync(key, prefer, request, api_version, select, expand, cancellationToken));
        }

        public async System.Threading.Tasks.Task<T> GetAmazonS3CompatibleCloudStorageAccountAsync<T>(long key, string api_version = null, string select = null, string expand = null, System.Threading.CancellationToken cancellationToken = default)
            where T : AmazonS3CompatibleCloudStorageAccount
        {
            // This follows the same pattern as the storage server overloads: the generated call
            // first, then the conversion to the caller's subclass.
            return As<T>(await GetAmazonS3CompatibleCloudStorageAccountAsync(key, api_version, select, expand, cancellationToken));
        }

        /// <summary>The response read into the page's own view model of the same JSON.</summary>
        private T As<T>(object response)
        {
            // The object is serialized and read back with the client's JsonSerializerSettings on
            // both steps, so names and converters match in both directions. For example, a server
            // object with Id 5 comes back as a T with Id 5. A null response gives default(T),
            // which is null for the class types the constraints allow.
            return response == null ? default : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(response, JsonSerializerSettings), JsonSerializerSettings);
        }
    }

    public partial interface IApiClient
    {
        /// <summary>The agent as GetAgentDetails reads it (one route, Agents({key})), with its devices (the pages read them).</summary>
        System.Threading.Tasks.Task<Agent> GetAgentAsync(long agentId, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// These generic overloads are declared on the interface so that pages holding IApiClient
        /// can ask for their own view model type; the class methods above implement them.
        /// </summary>
        System.Threading.Tasks.Task<T> GetAmazonS3CompatibleStorageServerAsync<T>(long key, string api_version = null, string select = null, string expand = null, System.Threading.CancellationToken cancellationToken = default)
            where T : AmazonS3CompatibleStorageServer;

        System.Threading.Tasks.Task<T> PatchStorageServerAsync<T>(long key, string prefer = null, AmazonS3CompatibleStorageServer request = null, string api_version = null, string select = null, string expand = null, System.Threading.CancellationToken cancellationToken = default)
            where T : AmazonS3CompatibleStorageServer;

        System.Threading.Tasks.Task<T> GetAmazonS3CompatibleCloudStorageAccountAsync<T>(long key, string api_version = null, string select = null, string expand = null, System.Threading.CancellationToken cancellationToken = default)
            where T : AmazonS3CompatibleCloudStorageAccount;
    }

    /// <summary>An OData collection with the @odata.count the server adds when $count=true.</summary>
    public class ODataValueWithCount<T>
    {
        [JsonProperty("value")]
        public T Value { get; set; }

        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataValueOfIEnumerableOfAgent
    {
        /// <summary>
        /// Each of these partial classes adds Count to the generated collection type of the same
        /// name. Without $count=true the value stays 0, so 0 does not tell an empty set from an
        /// uncounted one.
        /// </summary>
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
        /// <summary>
        /// A newly generated collection type exposes no count until it gets a partial like these.
        /// </summary>
        [JsonProperty("@odata.count")]
        public int Count { get; set; }
    }

    public partial class ODataId
    {
        // The pages set the reference as Value; it is written as @odata.id.
        [JsonIgnore]
        public System.Uri Value { get => OdataId; set => OdataId = value; }
    }
}
