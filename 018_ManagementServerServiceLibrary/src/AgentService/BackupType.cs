using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Serialised in the BLL namespace. The numeric values are part of the wire contract, so
    /// existing values must not be renumbered.
    /// </summary>
    [DataContract(Name = "BackupType", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    /// <summary>
    /// Type of backup that will be done on a backup policy, full, differential, or incremental.
    /// </summary>
    public enum BackupType : byte
    {
        /// <summary>
        /// Backup up everything whether it has changed or not
        /// </summary>
        [EnumMember]
        Full = 0x0,

        /// <summary>
        /// Only back up changes since the last full, incremental or differential backup
        /// </summary>
        [EnumMember]
        Incremental = 0x1,

        /// <summary>
        /// Only back up changes since the last full backup
        /// </summary>
        [EnumMember]
        Differential = 0x2,

        /// <summary>
        ///  Only back up changes since the last snapshot
        /// </summary>
        [EnumMember]
        Snapshot = 0x3,
    }
}
