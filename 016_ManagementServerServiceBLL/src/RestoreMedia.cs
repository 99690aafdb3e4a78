/*
 * Describes a restore medium sent to service callers: the Media text, its type, optional creation
 * time, file and byte totals, device location and a protection flag.
 */
using System;
using System.Runtime.Serialization;
using ManagementServer.Service.BLL.Jobs.Virtualization;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// The contract name and namespace are set explicitly rather than taken from the CLR type, and
    /// KnownType lets a VirtualMachineRestoreMedia be sent where RestoreMedia is declared.
    /// </summary>
    [DataContract(Name = "RestoreMedia", Namespace = "http://alsanix/managementserver")]
    [KnownType(typeof(VirtualMachineRestoreMedia))]
    public class RestoreMedia
    {
        [DataMember]
        public string Media { get; set; }

        [DataMember]
        public RestoreMediaType Type { get; set; }

        [DataMember]
        public Nullable<DateTime> CreatedOn { get; set; }

        [DataMember]
        public Nullable<Int64> TotalFiles { get; set; }

        [DataMember]
        public Nullable<Int64> TotalBytes { get; set; }

        [DataMember]
        public string DeviceLocation { get; set; }

        [DataMember]
        public bool IsProtected { get; set; }
    }
}
