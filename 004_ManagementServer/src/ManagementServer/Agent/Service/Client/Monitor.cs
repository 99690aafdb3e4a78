using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ManagementServer.Agent.Service.AgentService;
using ALVONO;

namespace ManagementServer.Agent.Service.Client
{
    public class Monitor : IMonitor
    {
        private readonly ILogger logger;
        private readonly IPolicyManager policyManager;

        public Monitor(ILogger logger, IPolicyManager policyManager)
        {
            this.logger = logger;
            this.policyManager = policyManager;
        }

        private static readonly object MonitorBackupPoliciesLock = new object();

	    public void MonitorBackupPolicies()
	    {
	        // Runs are serialized so two calls never work from the same cached list and apply the
	        // same change twice.
	        lock (MonitorBackupPoliciesLock)
	        {

                logger.Information("MonitorBackupPolicies() has been called.");

                // Create the folder structure if it doesn't already exist. This is a must before doing
                //  anything else.

                if (!policyManager.InitXml())
                {
                    // Nothing is synced if the folder structure cannot be set up, and nothing is
                    // logged here.
                    return;
                }

                try
                {
                    // Get whole list of policies cached on the client

                    List<PolicyManager.PolicyState> currentPolicyList = policyManager.GetPolicyStateList();

                    // Get whole list of policies from DB.

                    var client = AgentServiceClientSingleton.Instance.Create();

                    BackupPolicyBasicData[] storedPolicyList = client.GetBackupPolicies();


                    // Need to:
                    // a) add policy and create XML files if found in DB list, but wasn't in our XML list

                    // b) update policy XML files if found in both lists, but last modified dates don't agree
                    // c) delete policy and XML files if wasn't in DB list, but is in our XML

                    // Create some handy lists of policy IDs

                    List<long> storedPolicyIdList = new List<long>(from p in storedPolicyList select p.PolicyId);
                    List<long> cachedPolicyIdList = new List<long>(from p in currentPolicyList select p.Id);

                    // Stored {1,2,3} and cached {2,3,4} give new {1}, existing {2,3} and deleted
                    // {4}. Except and Intersect also drop duplicate IDs.
                    var newPolicyIdList = new List<long>(storedPolicyIdList.Except(cachedPolicyIdList));
                    var existingPolicyIdList = new List<long>(storedPolicyIdList.Intersect(cachedPolicyIdList));
                    var deletedPolicyIdList = new List<long>(cachedPolicyIdList.Except(storedPolicyIdList));

                    foreach (var newPolicyId in newPolicyIdList)
                    {
                        BackupPolicy policy = client.GetBackupPolicy(newPolicyId);
                        // The policy is stored locally before it is handed to the backup engine.
                        policyManager.AddPolicy(policy);
                        policyManager.AddPolicyToClient(policy);
                    }

                    foreach (var existingPolicyId in existingPolicyIdList)
                    {
                        var currentPolicy = (from p in currentPolicyList where p.Id == existingPolicyId select p).FirstOrDefault();
                        var storedPolicy = (from p in storedPolicyList where p.PolicyId == existingPolicyId select p).FirstOrDefault();

                        // Compares the cached ModDate text with the server's LastModified as
                        // formatted by ToString, so the same instant written in another format
                        // still counts as changed and forces an update.
                        if (0 != currentPolicy.ModDate.CompareTo(storedPolicy.LastModified.ToString()))
                        {
                            // Policies don't match, need to update
                            BackupPolicy policy = client.GetBackupPolicy(existingPolicyId);
                            policyManager.UpdatePolicy(policy);
                            // Updates push the policy to the engine through the same call as new
                            // policies.
                            policyManager.AddPolicyToClient(policy);
                        }
                    }

                    // Local files are removed by ID, the engine copy by policy name.
                    foreach (var deletedPolicyId in deletedPolicyIdList)
                    {
                        var currentPolicy = (from p in currentPolicyList where p.Id == deletedPolicyId select p).FirstOrDefault();

                        // Delete from physical XML
                        policyManager.DeletePolicy(currentPolicy.Id);

                        // Delete from BU engine
                        policyManager.DeletePolicyFromClient(currentPolicy.PolicyName);
                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the remaining steps, but changes already made stay
                    // applied; the next run recomputes the lists from scratch.
                    logger.Information(string.Format("Exception running MonitorBackupPolicies: {0}", ex.ToString()));
                }
	        }
        }
    }
}
