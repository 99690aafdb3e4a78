/*
 * Process-wide, thread-safe cache of the latest ApplicationInformation each agent reported, keyed
 * by agent GUID. Set replaces any earlier entry. Get returns true only when an entry exists and
 * all three virtualization flags are set.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace ManagementServer.Service.BLL
{
    public static class AgentInmemorySettings
    {
        private static readonly ConcurrentDictionary<Guid, ApplicationInformation> AgentInMemorySettings = new ConcurrentDictionary<Guid, ApplicationInformation>();

        public static void SetAgentInMemorySettings(Guid agentGuid, ApplicationInformation applicationInformation)
        {
            AgentInMemorySettings.AddOrUpdate(agentGuid, applicationInformation, (key, oldValue) => { return applicationInformation; });
        }

        public static bool GetAgentInMemorySettings(Guid agentGuid)
        {
            // A GUID that is not present yields the default pair, whose Value is null, so the
            // method returns false.
            var information = AgentInMemorySettings.FirstOrDefault(setting => setting.Key.Equals(agentGuid)).Value;

            return information != null && information.VirtualDashboardSupportedOs && information.IsVirtualMachineFileLevelBackupEnabled && information.IsVirtualMachineReplicationEnabled;
        }
    }
}
