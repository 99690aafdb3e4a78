using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Flags that combine by OR. For example, Hidden|System = 0x6. No value is 0, so an empty mask
    /// excludes nothing.
    /// </summary>
    [DataContract(Name = "ExcludeAttributes", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    /// <summary>
    /// Attributes to exclude when performing a backup.
    /// </summary>
    [Flags]
    public enum ExcludeAttributes : byte
    {
        /// <summary>
        /// When this attribute is seen the file or folder will not be backed up
        /// </summary>
        [EnumMember]
        ReadOnly = 0x1,

        /// <summary>
        /// When this attribute is seen the file or folder will not be backed up
        /// </summary>
        [EnumMember]
        Hidden = 0x2,

        /// <summary>
        /// When this attribute is seen the file or folder will not be backed up
        /// </summary>
        [EnumMember]
        System = 0x4
    }
}
