using System.ServiceModel;
using ManagementServer.Common;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs.Virtualization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// AFS (Added for performance) - Callback/one-way methods used to communicate information to agents through streaming.
    /// </summary>
    [ServiceContract(Namespace = "http://alsanix/managementserver", Name = "IAgentStreamService")]
    public interface IAgentStreamService
    {
        /// <summary>
        /// AFS - Agent notifies Management System of End of Job.
        /// </summary>
        [OperationContract]
        void UpdateJob(JobMessage job);
    }
}
