using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// Interface for AgentHub connection implementation.
    /// Abstracts SignalR HubConnection for testability.
    /// </summary>
    public interface IAgentHubConnection
    {
        /// <summary>
        /// Gets the current connection state.
        /// </summary>
        HubConnectionState State { get; }

        /// <summary>
        /// Starts the connection asynchronously.
        /// </summary>
        Task StartAsync();

        /// <summary>
        /// Stops the connection asynchronously.
        /// </summary>
        Task StopAsync();

        /// <summary>
        /// Invokes a server method without arguments.
        /// </summary>
        /// <param name="method">Method name</param>
        Task InvokeAsync(string method);

        /// <summary>
        /// Invokes a server method with single argument.
        /// </summary>
        /// <param name="method">Method name</param>
        /// <param name="arg1">First argument</param>
        Task InvokeAsync(string method, object arg1);
    }

    /// <summary>
    /// Factory interface for creating IAgentHubConnection instances.
    /// </summary>
    public interface IAgentHubConnectionFactory
    {
        /// <summary>
        /// Creates a new HubConnection for the specified URL.
        /// </summary>
        /// <param name="url">Hub URL</param>
        /// <returns>New HubConnection instance</returns>
        IAgentHubConnection Create(string url);
    }
}
