using System.Threading;
using ManagementServer.Agent.Service.AgentService;
using ManagementServer.Agent.Service.Extensions;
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
    }
}
