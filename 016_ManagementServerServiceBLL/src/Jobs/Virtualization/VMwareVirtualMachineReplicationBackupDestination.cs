/*
 * VMware replication target: a datastore name, a datacenter folder location and the replica
 * machine's name, added to the inherited host Guid.
 */
namespace ManagementServer.Service.BLL.Jobs.Virtualization
{
    using System.Runtime.Serialization;

    [DataContract(Name = "VMwareVirtualMachineReplicationBackupDestination", Namespace = "http://alsanix/managementserver")]
    public class VMwareVirtualMachineReplicationBackupDestination : VirtualMachineReplicationBackupDestination
    {
        [DataMember]
        public string VirtualDatastoreName { get; set; }

        /// <summary>
        /// A VirtualObject whose Parent links give the folder's place in the hierarchy.
        /// </summary>
        [DataMember]
        public VirtualObject VirtualDatacenterFolderPath { get; set; }

        [DataMember]
        public string VirtualMachineName { get; set; }
    }
}
