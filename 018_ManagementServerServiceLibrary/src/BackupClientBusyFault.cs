using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// A service fault indicating that some operation failed because the backup client was busy.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver",
        Name = "BackupClientBusyFault")]
    public class BackupClientBusyFault
    {

        /// <summary>
        /// Gte the fault message.
        /// </summary>
        [DataMember]
        public String Message;

        /// <summary>
        /// Create a new Backup client busy fault.
        /// </summary>
        public BackupClientBusyFault(String message)
        {
            // Any string, including null or empty, is stored as given. Callers rebuild this fault
            // from the serialized message without running this constructor.
            this.Message = message;
        }
    }
}
