using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ManagementServer.Service.Client.ManagementService;

namespace ManagementServer.Web.ManagementServiceClient
{
    /// <summary>
    /// Builds the duplex net.tcp client for the management service.
    /// </summary>
    public class ManagementServiceClientFactory
    {
        private readonly bool reliableSessionEnabled;

        public ManagementServiceClientFactory(Microsoft.Extensions.Options.IOptions<ManagementServer.Web.Configuration.ManagementServiceClientOptions> options)
        {
            reliableSessionEnabled = options.Value.ReliableSessionEnabled;
        }

        public virtual ManagementServer.Service.Client.ManagementService.ManagementServiceClient Create(Uri endpointAddressUri, InstanceContext callbackInstance)
        {
            const string configurationName = "ManagementService";
            // No transport security; ten-minute open, send and close timeouts, an unlimited
            // receive timeout, and the maximum message size of 2147483647 bytes. The reliable
            // session is off unless the settings turn it on: the service runs under Mono, whose WCF
            // has no reliable sessions (ReliableSessionEnabled, false in appsettings.json).
            var netTcpBinding = new NetTcpBinding(SecurityMode.None, reliableSessionEnabled) { Name = configurationName, CloseTimeout = TimeSpan.FromMinutes(10), OpenTimeout = TimeSpan.FromMinutes(10), ReceiveTimeout = TimeSpan.MaxValue, SendTimeout = TimeSpan.FromMinutes(10), MaxBufferSize = Int32.MaxValue, MaxReceivedMessageSize = 2147483647L, ReliableSession = new OptionalReliableSession { Enabled = reliableSessionEnabled, Ordered = true, InactivityTimeout = TimeSpan.FromMilliseconds(Int32.MaxValue) } };
            var endpointAddress = new EndpointAddress(endpointAddressUri);
            // The callback instance makes this a duplex channel.
            return new ManagementServer.Service.Client.ManagementService.ManagementServiceClient(callbackInstance, netTcpBinding, endpointAddress);
        }
    }
}
