using System;
using System.Web;
using System.Web.SessionState;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace ManagementServer.Web.Hubs
{
    /// <summary>
    /// A SignalR Hub module deals with handling hub errors.
    /// </summary>
    public class ErrorHandlingPipelineModule : HubPipelineModule
    {
        /// <summary>
        /// Logs every exception raised by an incoming hub call before the base pipeline handles it.
        /// </summary>
        protected override void OnIncomingError(Exception ex, IHubIncomingInvokerContext context)
        {
            EntLib5Logging.Log.Error(ex);

            // Calling the base keeps the default error handling in place after logging.
            base.OnIncomingError(ex, context);
        }
    }
}
