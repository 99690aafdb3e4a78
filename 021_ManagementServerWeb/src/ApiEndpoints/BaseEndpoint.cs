using Ardalis.ApiEndpoints;
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.ApiEndpoints
{
    /// <summary>
    /// Synchronous endpoint bases built on BaseEndpointSync, nested by the number of request
    /// parameters.
    /// </summary>
    public static class BaseEndpoint
    {
        /// <summary>
        /// Base for endpoints taking one request value.
        /// </summary>
        public static class WithRequest<TRequest>
        {
            public abstract class WithResponse<TResponse> : BaseEndpointSync
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                /// <param name="request">Request</param>
                public abstract ActionResult<TResponse> Handle(TRequest request);
            }

            public abstract class WithoutResponse : BaseEndpointSync
            {
                public abstract ActionResult Handle(TRequest request);
            }
        }

        /// <summary>
        /// Base for endpoints taking no request value.
        /// </summary>
        public static class WithoutRequest
        {
            public abstract class WithoutResponse : BaseEndpointSync
            {
                public abstract ActionResult Handle();
            }
        }

        /// <summary>
        /// Base for endpoints taking two request values.
        /// </summary>
        public static class WithRequest<TRequestParameter1, TRequestParameter2>
        {
            public abstract class WithResponse<TResponse> : BaseEndpointSync
            {
                /// <summary>
                /// Function that executes your use case. Perform your business logic here.
                /// </summary>
                public abstract TResponse Handle(TRequestParameter1 requestParameter1, TRequestParameter2 requestParameter2);
            }
        }
    }
}
