/*
 * VMware disk transport modes as a data contract; numbering starts at 1, so 0 is no named mode,
 * and HotAdd through NetworkBlockDevice take 2 to 4.
 */
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    [DataContract(Name = "VMwareTransportMode", Namespace = "http://alsanix/managementserver")]
    public enum VMwareTransportMode : byte
    {
        [EnumMember]
        StorageAreaNetwork = 1,
        [EnumMember]
        HotAdd,
        [EnumMember]
        SecureNetworkBlockDevice,
        [EnumMember]
        NetworkBlockDevice,
    }
}
