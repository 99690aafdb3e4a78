// Stands in for Ardalis.ApiEndpoints (BaseEndpointSync, BaseEndpoint.WithRequest): each endpoint
// is one MVC controller with a single Handle action, routed by the attributes on that action.
using Microsoft.AspNetCore.Mvc;

namespace Ardalis.ApiEndpoints
{
    /// <summary>A synchronous endpoint: an API controller with one action.</summary>
    [ApiController]
    public abstract class BaseEndpointSync : ControllerBase
    {
    }

    public static class BaseEndpoint
    {
        public static class WithRequest<TRequest>
        {
            public abstract class WithResponse<TResponse> : BaseEndpointSync
            {
                public abstract ActionResult<TResponse> Handle(TRequest request);
            }

            public abstract class WithoutResponse : BaseEndpointSync
            {
                public abstract ActionResult Handle(TRequest request);
            }
        }
    }
}
