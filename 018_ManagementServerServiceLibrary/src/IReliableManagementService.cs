using System.ServiceModel;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// The management contract served on its own endpoint. It adds no operation: the operations keep
    /// the actions of IManagementService, so one client contract calls either endpoint.
    /// </summary>
    [ServiceContract(Namespace = "http://alsanix/managementserver", SessionMode = SessionMode.Required, CallbackContract = typeof(IManagementServiceCallback), Name = "IReliableManagementService")]
    public interface IReliableManagementService : IManagementService
    {
    }
}
