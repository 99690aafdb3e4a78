/*
 * Holds what the service keeps about one connected agent: its identifiers, the WCF callback, and a
 * SignalR hub connection together with the task that started it. Every hub call goes through
 * ReconnectAgentHub, which waits for that start task if it is still running. The call is made only
 * when the connection then reports Connected; otherwise it is skipped without an error.
 */
using ManagementServer.Service.Library.AgentService;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ManagementServer.Service.Library
{
    internal class RegisteredClient
    {
        public Guid AgentGuid { get; set; }
        public long AgentId { get; set; }
        public IAgentServiceCallback Callback { get; set; }
        public bool IsNsServiceAvailable { get; set; }
        public bool SupportsPing { get; set; }
        public IAgentHubConnection AgentHubConnection { get; set; }
        public Task AgentHubConnectionStartTask { get; set; }

        internal async Task InvokeMethodOnAgentHubProxyAsync(string method)
        {
            if (ReconnectAgentHub()) await AgentHubConnection.InvokeAsync(method);
        }

        internal async Task InvokeMethodOnAgentHubProxyAsync(string method, object arg1)
        {
            if (ReconnectAgentHub()) await AgentHubConnection.InvokeAsync(method, arg1);
        }

        private bool ReconnectAgentHub()
        {
            // A start task that was canceled or faulted is not retried here, so every later hub
            // call is skipped until AgentHubConnectionStartTask is replaced.
            if (AgentHubConnectionStartTask.IsCanceled) return false;
            if (AgentHubConnectionStartTask.IsFaulted) return false;
            if (!AgentHubConnectionStartTask.IsCompleted)
            {
                try
                {
                    AgentHubConnectionStartTask.Wait();
                }
                catch (AggregateException ex)
                {
                    // Only a single NullReferenceException whose Source is the SignalR client
                    // library, or a single WebException, is swallowed. Anything else, including
                    // more than one inner exception, is rethrown. A swallowed failure falls
                    // through to the state check.
                    if (ex.InnerExceptions.Count != 1) throw;
                    var innerException = ex.InnerExceptions.Single();
                    if (innerException.GetType() != typeof(NullReferenceException) || innerException.Source != "Microsoft.AspNet.SignalR.Client")
                        if (innerException.GetType() != typeof(System.Net.WebException)) throw;
                }
            }

            return AgentHubConnection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Connected;
        }
    }
}
