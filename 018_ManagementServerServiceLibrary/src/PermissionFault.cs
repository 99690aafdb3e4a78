using System.Runtime.Serialization;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// A service fault indicating that some operation failed because the calling entity has insufficient rights.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver",
        Name = "PermissionFault")]
    public class PermissionFault
    {
        /// <summary>
        /// The fault message
        /// </summary>
        [DataMember]
        public string Message;

        /// <summary>
        /// Create a new permission fault.
        /// </summary>
        public PermissionFault(string message)
        {
            // The message is stored unchanged, so null or empty passes through to the caller.
            // Deserialization fills this field without calling the constructor.
            this.Message = message;
        }
    }
}
