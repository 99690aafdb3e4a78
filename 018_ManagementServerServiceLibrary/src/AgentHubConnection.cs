/*
 * Wraps a SignalR client hub connection to one URL behind IAgentHubConnection, passing start,
 * stop, state and method invocations with zero or one argument straight through to it.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System.Threading.Tasks;

namespace ManagementServer.Service.Library
{
    public class AgentHubConnection : IAgentHubConnection
    {
        private readonly HubConnection hubConnection;

        /// <summary>
        /// The connection is only built here, not opened; StartAsync has to run before InvokeAsync
        /// can reach the hub.
        /// </summary>
        public AgentHubConnection(string url)
        {
            hubConnection = new HubConnectionBuilder()
                .WithUrl(url)
                .Build();
        }

        public HubConnectionState State => hubConnection.State;

        public async Task StopAsync()
        {
            await hubConnection.StopAsync();
        }

        public async Task StartAsync()
        {
            await hubConnection.StartAsync();
        }

        public async Task InvokeAsync(string method)
        {
            await hubConnection.InvokeAsync(method);
        }

        public async Task InvokeAsync(string method, object arg1)
        {
            await hubConnection.InvokeAsync(method, arg1);
        }
    }
}
