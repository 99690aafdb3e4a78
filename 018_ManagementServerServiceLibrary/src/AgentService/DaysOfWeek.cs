using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// One bit per day, so days combine by OR. For example, Monday|Wednesday|Friday = 0x2|0x8|0x20
    /// = 0x2A. All seven days = 0x7F, which fits in the byte.
    /// </summary>
    [DataContract(Name = "DaysOfWeek", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    /// <summary>
    /// The bit field that holds days of the week for running the backup.
    /// </summary>
    [Flags]
    public enum DaysOfWeek : byte
    {
        /// <summary>
        /// Bit 0.
        /// </summary>
        [EnumMember]
        Sunday = 0x1,
        /// <summary>
        /// Bit 1.
        /// </summary>
        [EnumMember]
        Monday = 0x2,
        /// <summary>
        /// Bit 2.
        /// </summary>
        [EnumMember]
        Tuesday = 0x4,
        /// <summary>
        /// Bit 3.
        /// </summary>
        [EnumMember]
        Wednesday = 0x8,
        /// <summary>
        /// Bit 4.
        /// </summary>
        [EnumMember]
        Thursday = 0x10,
        /// <summary>
        /// Bit 5.
        /// </summary>
        [EnumMember]
        Friday = 0x20,
        /// <summary>
        /// Bit 6. The top bit of the byte is not used.
        /// </summary>
        [EnumMember]
        Saturday = 0x40
    }
}
