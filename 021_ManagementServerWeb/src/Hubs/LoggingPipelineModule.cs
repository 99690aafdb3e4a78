/*
 * Logs, as a SignalR hub pipeline module, each hub method call coming in from a client and each
 * call sent out to clients. Each override writes an info line and then hands control back to the
 * base pipeline, whose return value decides whether the call goes ahead.
 */
using System.Web;
using System.Web.SessionState;
using Microsoft.AspNet.SignalR.Hubs;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace ManagementServer.Web.Hubs
{
    /// <summary>
    /// A SignalR Hub module deals with logging statements when the hubs are being used.
    /// </summary>
    public class LoggingPipelineModule : HubPipelineModule
    {
        protected override bool OnBeforeIncoming(IHubIncomingInvokerContext context)
        {
            // A null hub descriptor stops the invocation and skips logging; without this check,
            // building the message would dereference Hub.Name on null.
            if (context.MethodDescriptor.Hub == null)
            {
                return false;
            }

            var message = string.Format("=> Invoking {0} on hub {1}", context.MethodDescriptor.Name, context.MethodDescriptor.Hub.Name);

            EntLib5Logging.Log.Info(message);

            return base.OnBeforeIncoming(context);
        }

        protected override bool OnBeforeOutgoing(IHubOutgoingInvokerContext context)
        {

            string message = string.Format("<= Invoking {0} on client hub {1}", context.Invocation.Method, context.Invocation.Hub);

            EntLib5Logging.Log.Info(message);

            return base.OnBeforeOutgoing(context);
        }
    }
}
