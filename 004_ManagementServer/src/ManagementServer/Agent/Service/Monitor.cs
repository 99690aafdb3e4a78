/*
 * Tracks the operational state of network interfaces and raises an event when one comes up, and
 * syncs the backup policies cached on this client with the list the server holds. The interface
 * tracker keeps a snapshot keyed by interface name, rebuilds it on each address change and
 * compares it with the previous one. Monitor.MonitorBackupPolicies runs under a static lock: it
 * sets up local policy storage, fetches the server's policy list, and splits the IDs into added,
 * shared and removed sets. Each set is then applied through PolicyManager to both the XML files
 * and the backup engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Timers;
using BackupClientEngineControlLib;

using ManagementServer.Agent.Service.AgentService;

using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace ManagementServer.Agent.Service
{

    class NetworkInterfaceOperationalStatusInformation
    {
        public NetworkInterfaceOperationalStatusInformation()
            : base()
        {
            // The baseline snapshot is taken before subscribing, so the first address change has a
            // previous state to compare against.
            NetworkInterfaceOperationalStatus = GetNetworkInterfaceOperationalStatus();
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
        }

        public event EventHandler NetworkInterfaceOperational;

        /// <summary>
        /// Maps interface name to its last observed status; the handler replaces the whole
        /// dictionary rather than editing it.
        /// </summary>
        public Dictionary<string, OperationalStatus> NetworkInterfaceOperationalStatus { get; set; }

        private Dictionary<string, OperationalStatus> GetNetworkInterfaceOperationalStatus()
        {
            Dictionary<string, OperationalStatus> networkInterfaceOperationalStatus =
                new Dictionary<string, OperationalStatus>();

            // Interface names are used as keys, so the snapshot holds one entry per name reported
            // by the OS.
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface interfaceInfo in interfaces)
            {
                networkInterfaceOperationalStatus.Add(interfaceInfo.Name, interfaceInfo.OperationalStatus);
            }

            return networkInterfaceOperationalStatus;
        }

        /// <summary>
        /// Signals availability when a known interface went from Down to Up, or a previously unseen
        /// interface is already Up. Example: old {eth0: Down}, new {eth0: Up} raises the event; old
        /// {eth0: Up}, new {eth0: Up, wlan0: Up} also raises it because wlan0 is new. Interfaces
        /// that vanished are not checked, and the loop stops at the first match.
        /// </summary>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            Boolean interfaceAvailable = false;

            Dictionary<string, OperationalStatus> newInterfaceOperationalStatus = GetNetworkInterfaceOperationalStatus();
            foreach (var x in newInterfaceOperationalStatus)
            {
                if (NetworkInterfaceOperationalStatus.ContainsKey(x.Key))
                {
                    if (NetworkInterfaceOperationalStatus[x.Key] == OperationalStatus.Down &&
                        newInterfaceOperationalStatus[x.Key] == OperationalStatus.Up)
                    {
                        interfaceAvailable = true;
                        break;
                    }
                }
                else
                {
                    if (x.Value == OperationalStatus.Up)
                    {
                        interfaceAvailable = true;
                        break;
                    }
                }
            }

            // The snapshot is replaced whether or not anything came up, so the next change is
            // judged against the current state.
            NetworkInterfaceOperationalStatus = newInterfaceOperationalStatus;

            if (interfaceAvailable)
            {
                Logger.Write("One or more network interface operational status has changed from DOWN to UP.");

                if (NetworkInterfaceOperational != null)
                {
                    // Subscribers receive null rather than an EventArgs instance.
                    NetworkInterfaceOperational(this, null);
                }
   
            }

            else
            {
                Logger.Write("One or more network interface operational status has changed.");
            }

        }

        /// <summary>
        /// Produces one "Name: Status" line per interface in the current snapshot.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var entry in NetworkInterfaceOperationalStatus)
            {
                sb.AppendLine(string.Format("{0}: {1}", entry.Key, entry.Value));
            }

            return sb.ToString();
        }
    }

	public class MediaRefs
	{
		public Instance hSDD { get; set; }
		public SdsId id { get; set; }
		public NS_MEDIAINFO vi { get; set; }
	}

	public class SessionRefs
	{
		public Instance hSDD { get; set; }
		public SdsId id { get; set; }
		public NS_SESSIONINFO si { get; set; }
	}

	public class Monitor
	{
		public void justlooking()
		{
			// The three structures are filled by reference through the engine calls below.
			NS_STATUS cstatus = new NS_STATUS();
			NS_JOBINFO ji = new NS_JOBINFO();
			NS_JOBSTATUS jstatus = new NS_JOBSTATUS();
            
			nsc.pEngine.Ctl_GetStatus(ref cstatus);
			nsc.pEngine.Job_GetInfo(ref ji);
			nsc.pEngine.Job_GetStatus(ref jstatus);

		}

	    /// <summary>
	    /// Example: server IDs {1,2,3} and cached IDs {2,3,4} give new {1}, existing {2,3} and
	    /// deleted {4}; 1 is fetched and added, 2 and 3 are refetched only if their modification
	    /// dates differ, 4 is removed.
	    /// </summary>
	    public static void MonitorBackupPolicies()
	    {
	        // The lock is static, so overlapping calls from any thread run one after another.
	        lock (thisLock)
	        {

                Logger.Write("MonitorBackupPolicies() has been called.");

                // Create the folder structure if it doesn't already exist. This is a must before doing
                //  anything else.

                if (!PolicyManager.InitXml())
                {
                    // Nothing is fetched from the server if local storage could not be prepared.
                    return;
                }

                // Any failure is logged and swallowed; policies already processed before the
                // failure keep their changes.
                try
                {
                    // Get whole list of policies cached on the client

                    List<PolicyManager.PolicyState> currentPolicyList = PolicyManager.GetPolicyStateList();

                    // Get whole list of policies from DB.

                    var client = AgentServiceClientFactory.Create();

                    BackupPolicyBasicData[] storedPolicyList = client.GetBackupPolicies(AgentServiceClientFactory._agentGuid);


                    // Need to:
                    // a) add policy and create XML files if found in DB list, but wasn't in our XML list

                    // b) update policy XML files if found in both lists, but last modified dates don't agree
                    // c) delete policy and XML files if wasn't in DB list, but is in our XML

                    // Create some handy lists of policy IDs

                    List<long> storedPolicyIdList = new List<long>(from p in storedPolicyList select p.PolicyId);
                    List<long> cachedPolicyIdList = new List<long>(from p in currentPolicyList select p.Id);

                    var newPolicyIdList = new List<long>(storedPolicyIdList.Except(cachedPolicyIdList));
                    var existingPolicyIdList = new List<long>(storedPolicyIdList.Intersect(cachedPolicyIdList));
                    var deletedPolicyIdList = new List<long>(cachedPolicyIdList.Except(storedPolicyIdList));

                    foreach (var newPolicyId in newPolicyIdList)
                    {
                        BackupPolicy policy = client.GetBackupPolicy(AgentServiceClientFactory._agentGuid, newPolicyId);
                        // Each new policy is written to the local XML store first, then registered
                        // with the backup engine.
                        PolicyManager.AddPolicy(policy);
                        PolicyManager.AddPolicyToClient(policy);
                    }

                    foreach (var existingPolicyId in existingPolicyIdList)
                    {
                        var currentPolicy = (from p in currentPolicyList where p.Id == existingPolicyId select p).FirstOrDefault();
                        var storedPolicy = (from p in storedPolicyList where p.PolicyId == existingPolicyId select p).FirstOrDefault();

                        // Dates are compared as text: the cached ModDate string against the
                        // server's LastModified rendered with ToString, and any mismatch triggers
                        // a full refetch.
                        if (0 != currentPolicy.ModDate.CompareTo(storedPolicy.LastModified.ToString()))
                        {
                            // Policies don't match, need to update
                            BackupPolicy policy = client.GetBackupPolicy(AgentServiceClientFactory._agentGuid,
                                existingPolicyId);
                            PolicyManager.UpdatePolicy(policy);
                            PolicyManager.AddPolicyToClient(policy);
                        }
                    }

                    foreach (var deletedPolicyId in deletedPolicyIdList)
                    {
                        // The ID came from the cached list, so a matching cached entry exists
                        // here.
                        var currentPolicy = (from p in currentPolicyList where p.Id == deletedPolicyId select p).FirstOrDefault();

                        // Delete from physical XML
                        PolicyManager.DeletePolicy(currentPolicy.Id);

                        // Delete from BU engine
                        PolicyManager.DeletePolicyFromClient(currentPolicy.PolicyName);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Exception running MonitorBackupPolicies: {0}", ex.ToString()));
                }
	        }
        }

		/// <summary>
		/// Shared by every caller of MonitorBackupPolicies.
		/// </summary>
		private static readonly object thisLock = new object();
	}
}
