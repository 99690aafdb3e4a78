using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;

namespace ManagementServer.Client.Common
{
    /// <summary>
    /// Hands out one shared duplex client. A new one is built only when none exists or the last one
    /// is closing, closed or faulted.
    /// </summary>
    public class ManagementServiceClientFactory : IManagementServiceClientFactory
    {
        // static instances allow re-use
        private static ManagementServiceClient client;
        /// <summary>
        /// The callback and its InstanceContext live for the whole process, so every client rebuilt
        /// later reuses the same callback object.
        /// </summary>
        private static ManagementServiceCallback callback;
        private static InstanceContext callbackInstance;

        /// <summary>
        /// Sends an unsubscribe on the current client. Does nothing if no client has been created.
        /// </summary>
        public static void Unsubscribe()
        {
            if (client != null)
            {
                client.UnsubscribeAsync();
            }
        }

        /// <summary>
        /// Creates an instance of the client.
        /// </summary>
        /// <returns></returns>
        public IManagementServiceClient Create(TimeSpan? operationTimeout = null)
        {
            if (callback == null)
            {
                // Only create the callback once
                callback = new ManagementServiceCallback();
            }
            if (callbackInstance == null)
            {
                callbackInstance = new InstanceContext(callback);
            }

            // Only create the client if it does not already exist
            var createClient = (client == null || client.State == CommunicationState.Closed
                               || client.State == CommunicationState.Closing
                               || client.State == CommunicationState.Faulted);

            if (createClient)
            {
                // Determine what Binding/Endpoint to use when creating the client
                // Note that the Binding/Endpoint must be defined in the ServiceReference.ClientConfig file
                if (DesignerProperties.IsInDesignTool)
                {
                    // Create a net.tcp binding
                    var tcpBinding = new TcpTransportBindingElement()
                     {
                         MaxReceivedMessageSize = Int32.MaxValue,
                         MaxBufferSize = Int32.MaxValue
                     };
                    var cb = new CustomBinding(new BinaryMessageEncodingBindingElement(), tcpBinding);
                    var ep = new EndpointAddress("net.tcp://localhost:4502/ManagementService");
                    client = new ManagementServiceClient(callbackInstance, cb, ep);
                }
                else
                {
                    // The "ManagementService" startup setting overrides only the address. The
                    // binding still comes from the "ManagementService" ClientConfig entry.
                    string remoteEndpointAddress = InitParams.GetInitParam("ManagementService");

                    if (remoteEndpointAddress != null)
                    {
                        client = new ManagementServiceClient(callbackInstance, "ManagementService", remoteEndpointAddress);
                    }
                    else
                    {
                        // Use the default ClientConfig binding
                        client = new ManagementServiceClient(callbackInstance, "ManagementService");
                    }
                }

                // Update the credentials of the new client to the current user, if any
                UpdateCredentials(Helpers.AuthenticationService.User.Name, Helpers.AuthenticationService.User.Password);
            }

            // Update the OperationTimeout
            if (operationTimeout == null)
            {
                // Defaults to two minutes. It is set on every call, even for a reused client, so
                // the latest caller's timeout applies to all users of the client.
                operationTimeout = new TimeSpan(0, 2, 0);
            }
            client.InnerChannel.OperationTimeout = (TimeSpan)operationTimeout;

            // Only new clients subscribe and get the fault hook, so a reused client is not
            // subscribed twice.
            if (createClient)
            {
                client.SubscribeAsync();

                // If a fault occurs during Registration, create a new registration
                client.InnerChannel.Faulted += (sender, args) =>
                {
                    // Rebuilt later on the dispatcher, after the fault handler returns. Create
                    // then sees the Faulted state and builds and subscribes a fresh client.
                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        Create(operationTimeout);
                    });
                };
            }

            return client;
        }

        /// <summary>
        /// Updates the username and password on the client's binding element.
        /// This method partially exists because of a Silverlight bug where Credentials are not properly
        /// associated with http bindings in certain scenarios (e.g. - when WCF services are hosted by Windows Services or any other scenario using Windows Impersonation)
        /// </summary>
        /// <param name="username">The new username</param>
        /// <param name="password">The new password</param>
        public void UpdateCredentials(string username, string password)
        {
            // Does nothing before a client exists. Create applies the current user's credentials
            // when it builds one.
            if (client != null)
            {
                ManagementServiceBindingHelper.UpdateCredentials(client, username, password);
            }
        }
    }
}
