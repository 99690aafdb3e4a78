using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Serialised in the BLL namespace. OverWrite deletes the existing zip files in the output path
    /// before the backup starts.
    /// </summary>
    [DataContract(Name = "BackupWriteMode", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    /// <summary>
    /// Backup type of write to files in the target location 
    /// </summary>
    public enum BackupWriteMode : byte
    {
        /// <summary>
        /// Save additional zip files but do not remove older ones.
        /// </summary>
        [EnumMember]
        Append = 0x0,

        /// <summary>
        /// Delete all zip files in output path first and then perform backup.
        /// </summary>
        [EnumMember]
        OverWrite = 0x1
    }
}
