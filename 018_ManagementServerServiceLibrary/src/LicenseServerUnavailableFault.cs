using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// A service fault indicating that some operation failed because the licene server could not be accessed.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver",
        Name = "LicenseServerUnavailableFault")]
    public class LicenseServerUnavailableFault
    {
        /// <summary>
        /// Gte the fault message.
        /// </summary>
        [DataMember]
        public String Message;

        /// <summary>
        /// Create a new License Server Unavailable Fault
        /// </summary>
        public LicenseServerUnavailableFault(String message)
        {
            // The message is the only data sent about the license server failure. A null value is
            // stored and serialized as null, not replaced with a default.
            this.Message = message;
        }
    }
}
