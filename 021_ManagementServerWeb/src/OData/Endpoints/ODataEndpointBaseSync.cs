namespace ManagementServer.Web.OData.Endpoints
{
    /// <summary>
    /// Synchronous OData endpoint bases, nested by request arity so a derived class states its
    /// inputs and response in its base type.
    /// </summary>
    public static class ODataEndpointBaseSync
    {
        /// <summary>
        /// Base for endpoints that take no input and return TResponseModel.
        /// </summary>
        public abstract class WithResponse<TResponseModel> : ODataEndpointBase
        {
            /// <summary>
            /// Function that executes your use case. Perform your business logic here.
            /// </summary>
            /// <returns>An instance of your TResponseModel class.</returns>
            public abstract TResponseModel Handle();
        }

        /// <summary>
        /// Base for endpoints addressed by a single key.
        /// </summary>
        public static class WithRequest<TKey>
        {
            public abstract class WithResponse<TResponseModel> : ODataEndpointBase
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                /// <param name="key">An instance of your TKey class.</param>
                /// <returns>An instance of your TResponseModel class.</returns>
                public abstract TResponseModel Handle(TKey key);
            }
        }

        /// <summary>
        /// Base for endpoints taking a key plus a request model.
        /// </summary>
        public static class WithRequest<TKey, TRequestModel>
        {
            public abstract class WithResponse<TResponseModel> : ODataEndpointBase
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                /// <param name="key">An instance of your TKey class.</param>
                /// <param name="requestModel">An instance of your TRequestModel class.</param>
                /// <returns>An instance of your TResponseModel class.</returns>
                public abstract TResponseModel Handle(TKey key, TRequestModel requestModel);
            }
        }

        /// <summary>
        /// Base for endpoints taking three inputs of any types.
        /// </summary>
        public static class WithRequest<T1, T2, T3>
        {
            public abstract class WithResponse<TResponse> : ODataEndpointBase
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                /// <param name="arg1">An instance of your first input parameter.</param>
                /// <param name="arg2">An instance of your second input parameter.</param>
                /// <param name="arg3">An instance of your third input parameter.</param>
                /// <returns>An instance of your TResponse class.</returns>
                public abstract TResponse Handle(T1 arg1, T2 arg2, T3 arg3);
            }
        }
    }
}
