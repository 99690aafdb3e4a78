using System.Threading.Tasks;

namespace ManagementServer.Web.OData.Endpoints
{
    /// <summary>
    /// Asynchronous counterparts to the synchronous OData bases; each Handle returns a Task.
    /// </summary>
    public static class ODataEndpointBaseAsync
    {
        /// <summary>
        /// Base for asynchronous endpoints with no input.
        /// </summary>
        public static class WithoutRequest
        {
            public abstract class WithResponse<TResponseModel> : ODataEndpointBase
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                public abstract Task<TResponseModel> HandleAsync();
            }
        }

        /// <summary>
        /// Base for asynchronous endpoints addressed by one key.
        /// </summary>
        public static class WithRequest<TKey>
        {
            public abstract class WithResponse<TResponseModel> : ODataEndpointBase
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                /// <param name="key">An instance of your TKey class.</param>
                public abstract Task<TResponseModel> HandleAsync(TKey key);
            }
        }

        /// <summary>
        /// Base for asynchronous endpoints addressed by two keys.
        /// </summary>
        public static class WithRequest<TKey1, TKey2>
        {
            public abstract class WithResponse<TResponseModel> : ODataEndpointBase
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                /// <param name="key1">An instance of your TKey1 class.</param>
                /// <param name="key2">An instance of your TKey2 class.</param>
                public abstract Task<TResponseModel> HandleAsync(TKey1 key1, TKey2 key2);
            }
        }
    }
}
