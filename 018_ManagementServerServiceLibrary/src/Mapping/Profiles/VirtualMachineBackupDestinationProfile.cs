/*
 * Registers AutoMapper maps that convert virtual machine backup and restore destinations between
 * the agent service types and the business types, in both directions. Backup destinations form one
 * chain rooted at VirtualMachineBackupDestination, with file-level and replication destinations
 * beneath it and the VMware replication destination beneath replication. File-level restore
 * destinations form a separate chain rooted at VirtualMachineFileLevelRestoreDestination, with
 * VMware and HyperV variants. IncludeBase ties each derived pair to its base, so a map requested
 * for a base type yields the derived type the source holds.
 */
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs.Virtualization;
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class VirtualMachineBackupDestinationProfile : Profile
    {
        public VirtualMachineBackupDestinationProfile()
        {
            // Root of the backup destination chain; the file-level and replication pairs below
            // name these two maps as their bases.
            this.CreateMap<AgentService.VirtualMachineBackupDestination, VirtualMachineBackupDestination>();
            this.CreateMap<VirtualMachineBackupDestination, AgentService.VirtualMachineBackupDestination>();

            this.CreateMap<AgentService.VirtualMachineFileLevelBackupDestination, VirtualMachineFileLevelBackupDestination>().IncludeBase<AgentService.VirtualMachineBackupDestination, VirtualMachineBackupDestination>();
            this.CreateMap<VirtualMachineFileLevelBackupDestination, AgentService.VirtualMachineFileLevelBackupDestination>().IncludeBase<VirtualMachineBackupDestination, AgentService.VirtualMachineBackupDestination>();

            this.CreateMap<AgentService.VirtualMachineReplicationBackupDestination, VirtualMachineReplicationBackupDestination>().IncludeBase<AgentService.VirtualMachineBackupDestination, VirtualMachineBackupDestination>();
            this.CreateMap<VirtualMachineReplicationBackupDestination, AgentService.VirtualMachineReplicationBackupDestination>().IncludeBase<VirtualMachineBackupDestination, AgentService.VirtualMachineBackupDestination>();

            // VMware replication destinations sit two levels down, inheriting through the
            // replication pair and, through it, the root pair.
            this.CreateMap<AgentService.VMwareVirtualMachineReplicationBackupDestination, VMwareVirtualMachineReplicationBackupDestination>().IncludeBase<AgentService.VirtualMachineReplicationBackupDestination, VirtualMachineReplicationBackupDestination>();
            this.CreateMap<VMwareVirtualMachineReplicationBackupDestination, AgentService.VMwareVirtualMachineReplicationBackupDestination>().IncludeBase<VirtualMachineReplicationBackupDestination, AgentService.VirtualMachineReplicationBackupDestination>();


            // The restore destination root has no IncludeBase, so it is not chained to the backup
            // destination root and the two families share no configuration.
            this.CreateMap<AgentService.VirtualMachineFileLevelRestoreDestination, VirtualMachineFileLevelRestoreDestination>();
            this.CreateMap<VirtualMachineFileLevelRestoreDestination, AgentService.VirtualMachineFileLevelRestoreDestination>();
            // VMware and HyperV restore destinations both sit directly on the file-level restore
            // root, one level deep, unlike the VMware backup destination above.
            this.CreateMap<AgentService.VMwareVirtualMachineFileLevelRestoreDestination, VMwareVirtualMachineFileLevelRestoreDestination>().IncludeBase<AgentService.VirtualMachineFileLevelRestoreDestination, VirtualMachineFileLevelRestoreDestination>();
            this.CreateMap<VMwareVirtualMachineFileLevelRestoreDestination, AgentService.VMwareVirtualMachineFileLevelRestoreDestination>().IncludeBase<VirtualMachineFileLevelRestoreDestination, AgentService.VirtualMachineFileLevelRestoreDestination>();
            this.CreateMap<AgentService.HyperVVirtualMachineFileLevelRestoreDestination, HyperVVirtualMachineFileLevelRestoreDestination>().IncludeBase<AgentService.VirtualMachineFileLevelRestoreDestination, VirtualMachineFileLevelRestoreDestination>();
            this.CreateMap<HyperVVirtualMachineFileLevelRestoreDestination, AgentService.HyperVVirtualMachineFileLevelRestoreDestination>().IncludeBase<VirtualMachineFileLevelRestoreDestination, AgentService.VirtualMachineFileLevelRestoreDestination>();
        }
    }
}
