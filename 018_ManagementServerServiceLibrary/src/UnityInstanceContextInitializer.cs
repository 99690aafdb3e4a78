/*
 * Adds a fresh UnityInstanceContextExtension to each InstanceContext that WCF initializes, giving
 * every instance context its own slot for a DI scope.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Service.Library
{
    public class UnityInstanceContextInitializer : IInstanceContextInitializer
    {
        public void Initialize(InstanceContext instanceContext, Message message)
        {
            instanceContext.Extensions.Add(new UnityInstanceContextExtension());
        }
    }
}
