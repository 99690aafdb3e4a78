using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// The data contract name and namespace place this enum in the BLL namespace on the wire, so it
    /// must match the BLL contract. Values are sent as bytes.
    /// </summary>
    [DataContract(Name = "AfterBackupAction", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    /// <summary>
    /// What type of action to take after the backup is complete
    /// </summary>
    public enum AfterBackupAction : byte
    {
        /// <summary>
        /// Nothing will happen after the backup on the computer
        /// </summary>
        [EnumMember]
        None = 0x0,

        /// <summary>
        /// Shut down the computer after backup is complete
        /// </summary>
        [EnumMember]
        Shutdown = 0x1,

        /// <summary>
        /// Restart the computer after the backup is complete
        /// </summary>
        [EnumMember]
        Restart = 0x2
    }
}
