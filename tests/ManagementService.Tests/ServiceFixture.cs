using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LicenseServer.Client;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.Library;
using ManagementServer.Service.Library.AgentService;
using ManagementServer.Service.WindowsServiceHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;

namespace ManagementService.Tests
{
    /// <summary>
    /// The management and agent services hosted as the service host builds them, on 127.0.0.1, over a
    /// fresh SQLite database made by 012's Initializer.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        private readonly ServiceHost managementHost;
        private readonly ServiceHost agentHost;
        private readonly System.Collections.Generic.List<ICommunicationObject> clients = new System.Collections.Generic.List<ICommunicationObject>();

        public ServiceFixture()
        {
            var directory = Path.Combine(Path.GetTempPath(), "management-service-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            AppDomain.CurrentDomain.SetData("DataDirectory", directory + Path.DirectorySeparatorChar);
            ManagementServerLicenseActivation.LicenseActivationFile = Path.Combine(directory, "LicenseActivation.xml");
            var creation = new System.Threading.Thread(() =>
            {
                // GUIDs as the service's connection string stores them: EF keeps the first connection's GUID form.
                using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(directory, "ManagementServer.db") + ";BinaryGUID=True"))
                using (var context = new ManagementServerDatabase(connection))
                {
                    new Initializer().InitializeDatabase(context);
                }
            });
            creation.Start();
            creation.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            var serviceProvider = new ServiceProviderBuilder().Build(null, TimeSpan.FromSeconds(20));
            var binding = new NetTcpBinding(SecurityMode.None);

            ManagementAddress = new Uri($"net.tcp://127.0.0.1:{FreePort()}/ManagementService");
            managementHost = new UnityServiceHost(serviceProvider, typeof(ManagementServer.Service.Library.ManagementService));
            managementHost.AddServiceEndpoint(typeof(IManagementService), binding, ManagementAddress).Behaviors.Add(serviceProvider.GetService<CultureInfoBehavior>());
            managementHost.Description.Behaviors.Add(new ExceptionShieldingAttribute("WCF Exception Shielding"));
            managementHost.Authorization.PrincipalPermissionMode = System.ServiceModel.Description.PrincipalPermissionMode.None;
            managementHost.Open();

            AgentAddress = new Uri($"net.tcp://127.0.0.1:{FreePort()}/AgentService");
            agentHost = new ServiceHost(serviceProvider.GetRequiredService<IAgentService>());
            // As the service host builds its agent endpoint under Mono: the callbacks' replies are read apart.
            var agentBinding = new System.ServiceModel.Channels.CustomBinding(binding);
            agentBinding.Elements.Insert(0, new AgentCallbackReplyBindingElement());
            agentHost.AddServiceEndpoint(typeof(IAgentService), agentBinding, AgentAddress);
            agentHost.Description.Behaviors.Add(new ExceptionShieldingAttribute("WCF Exception Shielding"));
            agentHost.Open();
        }

        public Uri ManagementAddress { get; }

        public Uri AgentAddress { get; }

        public ManagementServerDatabase OpenDatabase()
        {
            return new ManagementServerDatabase();
        }

        /// <summary>
        /// A management client that signs its requests with the user's API key, as the web server does. Mono's
        /// duplex client takes a message as its call's reply only by an action of the contract's messages, which a
        /// typed fault does not carry (a .NET client picks the detail by the fault's action), so typed fault paths
        /// use a request-reply client, which takes the next message as the reply. Mono's client ignores the
        /// contract's [CommonFaults]: it is added here, as the hosts add their service behaviours.
        /// </summary>
        public IManagementService Connect(string userName, bool duplex = true)
        {
            Guid apiKey;
            using (var context = OpenDatabase())
            {
                apiKey = context.users.Single(u => u.UserName == userName).ApiKey;
            }

            var factory = duplex ? new DuplexChannelFactory<IManagementService>(new InstanceContext(new LicenseCallback()), new NetTcpBinding(SecurityMode.None), new EndpointAddress(ManagementAddress))
                : new ChannelFactory<IManagementService>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(ManagementAddress));
            factory.Endpoint.Contract.Behaviors.Add(new CommonFaultsAttribute());
            factory.Endpoint.Behaviors.Add(new CredentialsBehavior(new ClientCultureInfoInspector(userName, Encryption.EncryptionUtility.Encrypt(apiKey.ToString()))));
            var client = factory.CreateChannel();
            clients.Add((ICommunicationObject)client);
            return client;
        }

        /// <summary>
        /// Ends the sessions of the clients made so far. The hosts keep Mono's default throttle of 10 concurrent
        /// sessions, as the service host does, so a client left open holds a place until the collector finalizes it.
        /// </summary>
        public void CloseClients()
        {
            clients.ForEach(x => x.Abort());
            clients.Clear();
        }

        /// <summary>
        /// Closes rather than aborts: Mono's Abort leaves the TCP listener Opened while it stops it, and its accept
        /// callback then accepts again on the stopped listener, which throws on a pool thread and ends the run.
        /// </summary>
        public void Dispose()
        {
            foreach (var host in new[] { managementHost, agentHost })
            {
                try
                {
                    host.Close(TimeSpan.FromSeconds(2));
                }
                catch (Exception)
                {
                    host.Abort();
                }
            }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Adds the credentials inspector as ClientCultureInfoBehavior does, through the inspector
        /// collection Mono's client runtime implements.
        /// </summary>
        private class CredentialsBehavior : System.ServiceModel.Description.IEndpointBehavior
        {
            private readonly ClientCultureInfoInspector inspector;

            public CredentialsBehavior(ClientCultureInfoInspector inspector)
            {
                this.inspector = inspector;
            }

            public void AddBindingParameters(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyClientBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
            {
                clientRuntime.MessageInspectors.Add(inspector);
            }

            public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher)
            {
            }

            public void Validate(System.ServiceModel.Description.ServiceEndpoint endpoint)
            {
            }
        }

        private class LicenseCallback : IManagementServiceCallback
        {
            public void UpdateLicense(ManagementServerLicenseActivation licenseActivation)
            {
            }
        }
    }
}
