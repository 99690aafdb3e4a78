using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// What an agent answers when asked to add, update or delete one of its devices: the device's
    /// status type (Success, Failure, ...) and the status text.
    /// </summary>
    [DataContract]
    public class DeviceActionResult
    {
        [DataMember]
        public string DeviceStatus { get; set; }

        [DataMember]
        public string DeviceStatusType { get; set; }
    }

    /// <summary>
    /// What an agent answers when asked to check a device's credentials.
    /// </summary>
    [DataContract]
    public class CheckCredentialResult
    {
        [DataMember]
        public bool IsValid { get; set; }

        [DataMember]
        public string Message { get; set; }
    }

    /// <summary>
    /// What an agent answers to a callback that only succeeds or fails.
    /// </summary>
    [DataContract]
    public class CallbackActionResult
    {
        [DataMember]
        public bool Success { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
