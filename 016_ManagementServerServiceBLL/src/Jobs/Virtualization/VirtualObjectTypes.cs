/*
 * Bit flags for virtual inventory objects in a data contract; Datastore | VirtualMachine is 1 | 4
 * = 5.
 */
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    [Flags]
    [DataContract(Name = "VirtualObjectTypes", Namespace = "http://alsanix/managementserver")]
    public enum VirtualObjectTypes : byte
    {
        [EnumMember]
        Datastore = 1,
        [EnumMember]
        Folder = 2,
        [EnumMember]
        VirtualMachine = 4
    }
}
