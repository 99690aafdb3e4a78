using System.Runtime.Serialization;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// A general service fault.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver",
        Name = "ServiceFault")]
    public class ServiceFault
    {
        /// <summary>
        /// The message of the fault.
        /// </summary>
        [DataMember]
        public string Message;

        /// <summary>
        /// Create a new service fault.
        /// </summary>
        public ServiceFault(string message)
        {
            // This fault carries only the message. A null message is kept and sent as null.
            this.Message = message;
        }
    }
}
