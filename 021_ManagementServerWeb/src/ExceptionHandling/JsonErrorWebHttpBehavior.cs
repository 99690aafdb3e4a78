using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Web.ExceptionHandling
{
    /// <summary>
    /// Class JSON error WEBX HTTP behavior. Inherits from <see cref="WebHttpBehavior" />
    /// </summary>
    public class JsonErrorWebHttpBehavior : WebHttpBehavior
    {
        #region Protected Members

        /// <summary>
        /// Adds the server error handlers. This overrides the default behavior so we can intercept the error should one occur and insert our own error handler.
        /// </summary>
        /// <param name="endpoint">The endpoint.</param>
        /// <param name="endpointDispatcher">The endpoint dispatcher.</param>
        protected override void AddServerErrorHandlers(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Clears the handlers that WebHttpBehavior registers, so that JsonErrorHandler is the
            // only one shaping faults on this endpoint.
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Clear();

            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new JsonErrorHandler());
        }

        #endregion Protected Members
    }
}
