/*
 * Registers AutoMapper maps in both directions between the job types under AgentService and the
 * business job types in ManagementServer.Service.BLL.Jobs and its Virtualization namespace. The
 * maps follow the job inheritance chain: general jobs, backup and restore jobs, backup and restore
 * policies, file-level restore, and virtual machine backup, replication and restore jobs, with
 * VMware and HyperV types at the leaves. Through IncludeBase, a derived map reuses the member
 * configuration of the parent map it names. A setting added to a parent map therefore reaches
 * every map that includes it, directly or through a chain.
 */
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Service.BLL.Jobs.Virtualization;
using AutoMapper;

namespace ManagementServer.Service.Library.Mapping.Profiles
{
    public class JobProfile : Profile
    {
        public JobProfile()
        {
            // Root pair for the whole hierarchy; most maps below lead back to it through a chain
            // of IncludeBase calls, so member rules added here apply widely.
            this.CreateMap<AgentService.Job, Job>();
            this.CreateMap<Job, AgentService.Job>();
            // Each derived pair names its parent pair, so inherited members are configured once on
            // the parent instead of once per subtype.
            this.CreateMap<AgentService.BackupJob, BackupJob>().IncludeBase<AgentService.Job, Job>();
            this.CreateMap<BackupJob, AgentService.BackupJob>().IncludeBase<Job, AgentService.Job>();
            // Maps a base source type to a derived destination type; the AgentService.BackupJob to
            // BackupPolicy map below uses it as its base.
            this.CreateMap<AgentService.Job, BackupJob>();
            // Maps downward within AgentService; the AgentService.BackupPolicy to
            // AgentService.BackupJob map below uses it as its base.
            this.CreateMap<AgentService.BackupJob, AgentService.Job>();
            this.CreateMap<Job, AgentService.BackupJob>();
            // The base here is the AgentService.Job to BackupJob pair rather than a same-level
            // pair, so this map inherits only what is configured on that cross-level map.
            this.CreateMap<AgentService.BackupJob, BackupPolicy>().IncludeBase<AgentService.Job, BackupJob>();
            this.CreateMap<AgentService.BackupPolicy, AgentService.BackupJob>().IncludeBase<AgentService.BackupJob, AgentService.Job>();
            this.CreateMap<AgentService.BackupPolicy, BackupPolicy>().IncludeBase<AgentService.BackupJob, BackupJob>();
            // AgentService.BackupPolicy is also mapped to BackupPolicy2, building on the
            // BackupJob-source map to BackupPolicy, so changes to that map also reach this one.
            this.CreateMap<AgentService.BackupPolicy, BackupPolicy2>().IncludeBase<AgentService.BackupJob, BackupPolicy>();
            this.CreateMap<AgentService.BackupPolicy2, BackupPolicy2>().IncludeBase<AgentService.BackupPolicy, BackupPolicy>();
            // Both of the AgentService policy types chain down to AgentService.BackupJob and then
            // AgentService.Job.
            this.CreateMap<AgentService.BackupPolicy2, AgentService.BackupPolicy>().IncludeBase<AgentService.BackupPolicy, AgentService.BackupJob>();

            // The reverse policy maps skip the BackupJob level and include the root Job map
            // directly.
            this.CreateMap<BackupPolicy, AgentService.BackupPolicy>().IncludeBase<Job, AgentService.Job>();
            this.CreateMap<BackupPolicy2, AgentService.BackupPolicy2>().IncludeBase<Job, AgentService.Job>();

            // The policy pair builds on the RestoreJob pair that follows, which in turn builds on
            // the root Job pair.
            this.CreateMap<AgentService.RestorePolicy, RestorePolicy>().IncludeBase<AgentService.RestoreJob, RestoreJob>();
            this.CreateMap<RestorePolicy, AgentService.RestorePolicy>().IncludeBase<RestoreJob, AgentService.RestoreJob>();

            this.CreateMap<AgentService.RestoreJob, RestoreJob>().IncludeBase<AgentService.Job, Job>();
            this.CreateMap<RestoreJob, AgentService.RestoreJob>().IncludeBase<Job, AgentService.Job>();

            // file level
            this.CreateMap<AgentService.FileLevelRestoreJob, FileLevelRestoreJob>().IncludeBase<AgentService.RestoreJob, RestoreJob>();
            // Reverse direction of the file-level restore map, with the same restore job pair as
            // its base.
            this.CreateMap<FileLevelRestoreJob, AgentService.FileLevelRestoreJob>().IncludeBase<RestoreJob, AgentService.RestoreJob>();

            // virtualization
            this.CreateMap<AgentService.VirtualMachineBackupJob, VirtualMachineBackupJob>().IncludeBase<AgentService.BackupJob, BackupJob>();
            // Virtual machine backup maps build on the backup job pair; the restore maps below
            // build on the restore job pair.
            this.CreateMap<VirtualMachineBackupJob, AgentService.VirtualMachineBackupJob>().IncludeBase<BackupJob, AgentService.BackupJob>();

            this.CreateMap<AgentService.VirtualMachineRestoreJob, VirtualMachineRestoreJob>().IncludeBase<AgentService.RestoreJob, RestoreJob>();
            this.CreateMap<VirtualMachineRestoreJob, AgentService.VirtualMachineRestoreJob>().IncludeBase<RestoreJob, AgentService.RestoreJob>();

            // virtualization full
            this.CreateMap<AgentService.VirtualMachineFileLevelBackupJob, VirtualMachineFileLevelBackupJob>().IncludeBase<AgentService.VirtualMachineBackupJob, VirtualMachineBackupJob>();
            // File-level and replication backup pairs both include the general virtual machine
            // backup pair as their base.
            this.CreateMap<VirtualMachineFileLevelBackupJob, AgentService.VirtualMachineFileLevelBackupJob>().IncludeBase<VirtualMachineBackupJob, AgentService.VirtualMachineBackupJob>();

            this.CreateMap<AgentService.VirtualMachineReplicationBackupJob, VirtualMachineReplicationBackupJob>().IncludeBase<AgentService.VirtualMachineBackupJob, VirtualMachineBackupJob>();
            this.CreateMap<VirtualMachineReplicationBackupJob, AgentService.VirtualMachineReplicationBackupJob>().IncludeBase<VirtualMachineBackupJob, AgentService.VirtualMachineBackupJob>();

            // The BLL-to-AgentService direction comes first here; both directions are still
            // registered.
            this.CreateMap<VirtualMachineFileLevelRestoreJob, AgentService.VirtualMachineFileLevelRestoreJob>().IncludeBase<VirtualMachineRestoreJob, AgentService.VirtualMachineRestoreJob>();
            this.CreateMap<AgentService.VirtualMachineFileLevelRestoreJob, VirtualMachineFileLevelRestoreJob>().IncludeBase<AgentService.VirtualMachineRestoreJob, VirtualMachineRestoreJob>();

            // vmware
            this.CreateMap<AgentService.VMwareVirtualMachineFileLevelBackupJob, VMwareVirtualMachineFileLevelBackupJob>().IncludeBase<AgentService.VirtualMachineFileLevelBackupJob, VirtualMachineFileLevelBackupJob>();
            // VMware leaf maps include the matching general virtual machine maps, giving chains
            // several levels deep down to the root Job pair.
            this.CreateMap<AgentService.VMwareVirtualMachineReplicationBackupJob, VMwareVirtualMachineReplicationBackupJob>().IncludeBase<AgentService.VirtualMachineReplicationBackupJob, VirtualMachineReplicationBackupJob>();
            this.CreateMap<AgentService.VMwareVirtualMachineFileLevelRestoreJob, VMwareVirtualMachineFileLevelRestoreJob>().IncludeBase<AgentService.VirtualMachineFileLevelRestoreJob, VirtualMachineFileLevelRestoreJob>();

            // Reverse VMware maps, each including the general virtual machine map in the same
            // direction.
            this.CreateMap<VMwareVirtualMachineFileLevelBackupJob, AgentService.VMwareVirtualMachineFileLevelBackupJob>().IncludeBase<VirtualMachineFileLevelBackupJob, AgentService.VirtualMachineFileLevelBackupJob>();
            this.CreateMap<VMwareVirtualMachineReplicationBackupJob, AgentService.VMwareVirtualMachineReplicationBackupJob>().IncludeBase<VirtualMachineReplicationBackupJob, AgentService.VirtualMachineReplicationBackupJob>();
            this.CreateMap<VMwareVirtualMachineFileLevelRestoreJob, AgentService.VMwareVirtualMachineFileLevelRestoreJob>().IncludeBase<VirtualMachineFileLevelRestoreJob, AgentService.VirtualMachineFileLevelRestoreJob>();

            // HyperV
            this.CreateMap<BLL.Jobs.Virtualization.HyperVVirtualMachineFileLevelBackupJob, AgentService.HyperVVirtualMachineFileLevelBackupJob>().IncludeBase<BLL.Jobs.Virtualization.VirtualMachineFileLevelBackupJob, AgentService.VirtualMachineFileLevelBackupJob>();
            // The HyperV maps use the qualified BLL.Jobs.Virtualization names. They follow the
            // VMware pattern: one map per direction, each including the matching general virtual
            // machine map.
            this.CreateMap<AgentService.HyperVVirtualMachineFileLevelBackupJob, BLL.Jobs.Virtualization.HyperVVirtualMachineFileLevelBackupJob>().IncludeBase<AgentService.VirtualMachineFileLevelBackupJob, BLL.Jobs.Virtualization.VirtualMachineFileLevelBackupJob>();

            this.CreateMap<BLL.Jobs.Virtualization.HyperVVirtualMachineReplicationBackupJob, AgentService.HyperVVirtualMachineReplicationBackupJob>().IncludeBase<BLL.Jobs.Virtualization.VirtualMachineReplicationBackupJob, AgentService.VirtualMachineReplicationBackupJob>();
            this.CreateMap<AgentService.HyperVVirtualMachineReplicationBackupJob, BLL.Jobs.Virtualization.HyperVVirtualMachineReplicationBackupJob>().IncludeBase<AgentService.VirtualMachineReplicationBackupJob, BLL.Jobs.Virtualization.VirtualMachineReplicationBackupJob>();

            this.CreateMap<BLL.Jobs.Virtualization.HyperVVirtualMachineFileLevelRestoreJob, AgentService.HyperVVirtualMachineFileLevelRestoreJob>().IncludeBase<BLL.Jobs.Virtualization.VirtualMachineFileLevelRestoreJob, AgentService.VirtualMachineFileLevelRestoreJob>();
            this.CreateMap<AgentService.HyperVVirtualMachineFileLevelRestoreJob, BLL.Jobs.Virtualization.HyperVVirtualMachineFileLevelRestoreJob>().IncludeBase<AgentService.VirtualMachineFileLevelRestoreJob, BLL.Jobs.Virtualization.VirtualMachineFileLevelRestoreJob>();
        }
    }
}
