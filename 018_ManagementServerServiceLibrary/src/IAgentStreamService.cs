/*
 * WCF contract exposing the single operation through which agents send a JobMessage.
 */
using System.ServiceModel;

namespace ManagementServer.Service.Library
{
    [ServiceContract(Name = "IAgentStreamService", Namespace = "http://alsanix/managementserver")]
    public interface IAgentStreamService
    {
        [OperationContract]
        void UpdateJob(JobMessage job);
    }
}
