using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Serialised in the BLL namespace. Full verify reads the whole backup back after the backup
    /// finishes, which makes the run roughly twice as long.
    /// </summary>
    [DataContract(Name = "BackupVerifyMode", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    /// <summary>
    /// The way to verify the files that are being transferred or if the data will be verified 
    /// after the backup has taken place.
    /// If you select Verify the backup will take twice as long to complete as a non verified backup
    /// but it provides more assurance that the backup is good by comparing the source data to the 
    /// data stored in the backup location.
    /// </summary>
    public enum BackupVerifyMode : byte
    {
        /// <summary>
        /// Verify will not take place
        /// </summary>
        [EnumMember]
        None = 0x0,

        /// <summary>
        /// Each file that is transferred is verified for data errors after the transfer
        /// </summary>
        [EnumMember]
        Quick = 0x1,

        /// <summary>
        /// After the backup is complete, all of the data is read back and compared to the source
        /// </summary>
        [EnumMember]
        Full = 0x2,
    }
}
