using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text;
using ALVONO;

namespace ManagementServer.Agent.Service.Client
{
    /// <summary>
    /// Monitors network interfaces and their operational status and has the ability to raise events when one or more network interfaces change to UP status.
    /// </summary>
    public class NetworkInterfaceOperationalStatusInformation
    {
        private readonly ILogger logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkInterfaceOperationalStatusInformation"/> class.
        /// Subscribes to network interface change events in order to detect when a network interface (or more than one)
        /// change's to UP status.
        /// </summary>
        /// <param name="logger">The logger to use.</param>
        public NetworkInterfaceOperationalStatusInformation(ILogger logger)
        {
            this.logger = logger;
            NetworkInterfaceOperationalStatus = GetNetworkInterfaceOperationalStatus();
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
        }

        /// <summary>
        /// Raised when one or more network interface change's to UP status.
        /// Can be expensive to raise when using VPN since lots of interface changes are normally raised (approximately
        /// four times the number of active WAN interfaces).
        /// </summary>
        public event EventHandler NetworkInterfaceOperational;

        public Dictionary<string, OperationalStatus> NetworkInterfaceOperationalStatus { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var kvp in NetworkInterfaceOperationalStatus)
            {
                sb.AppendLine(string.Format("{0}: {1}", kvp.Key, kvp.Value));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Network interface events that are raised for a particular network interface can be raised many times.
        /// This method figures out which network interfaces have changed their operational status to UP and will
        /// only raise the <see cref="NetworkInterfaceOperational"/> event when there has been one of more operational
        /// status changes to UP.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        public void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            var interfaceStatusChangedToUp = false;

            var latestNetworkInterfaceOperationalStatus = GetNetworkInterfaceOperationalStatus();

            // Determine if one or more network interfaces have changed their operational status to UP.
            foreach (var kvp in latestNetworkInterfaceOperationalStatus)
            {
                if (NetworkInterfaceOperationalStatus.ContainsKey(kvp.Key))
                {
                    // If the status has changed from Down to Up then set changedToUp to true.
                    if (NetworkInterfaceOperationalStatus[kvp.Key] == OperationalStatus.Down && latestNetworkInterfaceOperationalStatus[kvp.Key] == OperationalStatus.Up)
                    {
                        interfaceStatusChangedToUp = true;
                        break;
                    }
                }
                else if (kvp.Value == OperationalStatus.Up)
                {
                    // New interface has been created and it's status is already UP - time to break out of the loop.
                    interfaceStatusChangedToUp = true;
                    break;
                }
            }

            // Replace the old status list with the new status list.
            NetworkInterfaceOperationalStatus = latestNetworkInterfaceOperationalStatus;

            // Raise NetworkInterfaceOperational when an interface has changed to UP.
            if (interfaceStatusChangedToUp)
            {
                logger.Information("One or more network interface operational status has changed from DOWN to UP.");

                if (NetworkInterfaceOperational != null)
                {
                    NetworkInterfaceOperational(this, null);
                }
            }
            else
            {
                logger.Information("One or more network interface operational status has changed.");
            }
        }

        /// <summary>
        /// Returns a Dictionary containing the network interface name and operational status.
        /// </summary>
        /// <returns>Dictionary showing network interface name and operational status.</returns>
        private Dictionary<string, OperationalStatus> GetNetworkInterfaceOperationalStatus()
        {
            var networkInterfaces = new Dictionary<string, OperationalStatus>();

            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                networkInterfaces.Add(networkInterface.Name, networkInterface.OperationalStatus);
            }

            return networkInterfaces;
        }
    }
}
