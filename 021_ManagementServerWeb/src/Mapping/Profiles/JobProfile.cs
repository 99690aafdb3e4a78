/*
 * Converts between service-layer job and policy objects and the web job models in both directions.
 * Mapping a service Job to a web Job picks a concrete web model from the job's JobType and hands
 * the work to the mapper for that subtype. Mapping a web Job back to a BackupPolicy2 sets the
 * name, builds BasicData from the same web job, and then runs AfterMapJobAction. The maps for
 * virtual machine jobs inherit their settings through a chain of base maps.
 */
using System;
using System.Linq.Expressions;
using AutoMapper;
using ManagementServer.Service.BLL.Jobs;
using ManagementServer.Service.BLL.Jobs.Virtualization;
using ManagementServer.Web.Mapping.Actions;
using ManagementServer.Web.Common.Mapping.Resolvers;
using ManagementServer.Web.Common.Models.Jobs;
using JobType = ManagementServer.Service.BLL.JobType;
using Settings = ManagementServer.Web.Common.Models.Jobs.Settings;

namespace ManagementServer.Web.Mapping.Profiles {
    public class JobProfile : Profile {
        public JobProfile() {
            // The first map decides the web type before any member is copied. A Backup job becomes
            // an ImageBackupJob only when the source is a BackupPolicy whose BasicData selection
            // type is DiskAndPartition. Any other Backup job becomes a FileBackupJob, including
            // one with null BasicData. DisasterRecovery also becomes an ImageBackupJob. An
            // unlisted type throws, and the message names the source's runtime class rather than
            // its JobType. JobId and RunningJobId are ignored so that this map does not assign
            // them after the subtype map has built the object.
            CreateMap<Service.BLL.Jobs.Job, Web.Common.Models.Jobs.Job>()
            .ConstructUsing((source, context) => source.JobType switch
            {
                JobType.Backup => source is Service.BLL.BackupPolicy policy && policy.BasicData?.PolicySelectionType == ManagementServer.Common.SelectionType.DiskAndPartition
                    ? context.Mapper.Map<Service.BLL.Jobs.Job, ImageBackupJob>(source)
                    : context.Mapper.Map<Service.BLL.Jobs.Job, FileBackupJob>(source),
                JobType.BackupRetention => context.Mapper.Map<Service.BLL.Jobs.Job, BackupRetentionJob>(source),
                JobType.BackupVerify => context.Mapper.Map<Service.BLL.Jobs.Job, BackupVerifyJob>(source),
                JobType.Copy => context.Mapper.Map<Service.BLL.Jobs.Job, FileCopyJob>(source),
                JobType.DisasterRecovery => context.Mapper.Map<Service.BLL.Jobs.Job, ImageBackupJob>(source),
                JobType.ImageRestore => context.Mapper.Map<Service.BLL.Jobs.Job, ImageRestoreJob>(source),
                JobType.Import => context.Mapper.Map<Service.BLL.Jobs.Job, BackupImportJob>(source),
                JobType.Restore => context.Mapper.Map<Service.BLL.Jobs.Job, FileRestoreJob>(source),
                JobType.VirtualMachineFileLevelBackup => context.Mapper.Map<Service.BLL.Jobs.Job, Web.Common.Models.Jobs.VirtualMachineFileLevelBackupJob>(source),
                JobType.VirtualMachineFileLevelRestore => context.Mapper.Map<Service.BLL.Jobs.Job, Web.Common.Models.Jobs.VirtualMachineFileLevelRestoreJob>(source),
                JobType.VirtualMachineReplicationBackup => context.Mapper.Map<Service.BLL.Jobs.Job, Web.Common.Models.Jobs.VirtualMachineReplicationBackupJob>(source),
                _ => throw new NotSupportedException($"Job type: {source.GetType()}")
            })
            .ForMember(destinationMember => destinationMember.JobId, memberOptions => memberOptions.Ignore())
            .ForMember(destinationMember => destinationMember.RunningJobId, memberOptions => memberOptions.Ignore())
            ;

            // MemberList.Source makes configuration validation check that every web job member is
            // used. FileBackupJob inherits this configuration through Include. BasicData is mapped
            // from the whole web job through the BackupPolicyBasicData map below. That map copies
            // JobId and JobName into PolicyId and PolicyName, always sets PolicyDescription to an
            // empty string, and gets PolicySelectionType from PolicySelectionTypeResolver.
            CreateMap<Web.Common.Models.Jobs.Job, Service.BLL.BackupPolicy2>(MemberList.Source)
                .Include<FileBackupJob, Service.BLL.BackupPolicy2>()

                .ForMember(destinationMember => destinationMember.Name, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobName))
                .ForMember(destinationMember => destinationMember.BasicData, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember))
                .AfterMap<AfterMapJobAction>();

            // Service backup jobs take their JobName from Name and leave both IDs unset. The
            // virtual machine backup maps below inherit these settings through IncludeBase.
            CreateMap<Service.BLL.Jobs.BackupJob, Web.Common.Models.Jobs.Job>()
                .ForMember(destinationMember => destinationMember.JobName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name))
                .ForMember(destinationMember => destinationMember.JobId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.RunningJobId, memberOptions => memberOptions.Ignore())
                ;
            // Adding this level lets both virtual machine backup subtypes reuse the BackupJob
            // settings.
            CreateMap<VirtualMachineBackupJob, Web.Common.Models.Jobs.Job>()
                .IncludeBase<BackupJob, Web.Common.Models.Jobs.Job>();

            CreateMap<Service.BLL.Jobs.Virtualization.VirtualMachineFileLevelBackupJob, Web.Common.Models.Jobs.VirtualMachineFileLevelBackupJob>()
                .IncludeBase<VirtualMachineBackupJob, Web.Common.Models.Jobs.Job>();

            // The restore side inherits in two steps. This map takes its settings from the
            // VirtualMachineRestoreJob map, which in turn takes them from the RestoreJob map.
            CreateMap<Service.BLL.Jobs.Virtualization.VirtualMachineFileLevelRestoreJob, Web.Common.Models.Jobs.VirtualMachineFileLevelRestoreJob>()
                .IncludeBase<VirtualMachineRestoreJob, Web.Common.Models.Jobs.Job>();

            CreateMap<Service.BLL.Jobs.Virtualization.VirtualMachineReplicationBackupJob, Web.Common.Models.Jobs.VirtualMachineReplicationBackupJob>()
                .IncludeBase<VirtualMachineBackupJob, Web.Common.Models.Jobs.Job>();

            CreateMap<VirtualMachineRestoreJob, Web.Common.Models.Jobs.Job>()
                .IncludeBase<RestoreJob, Web.Common.Models.Jobs.Job>();

            // This mirrors the BackupJob map for restore jobs. Name becomes JobName, and JobId and
            // RunningJobId are left unset.
            CreateMap<Service.BLL.Jobs.RestoreJob, Web.Common.Models.Jobs.Job>()
                .ForMember(destinationMember => destinationMember.JobName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name))
                .ForMember(destinationMember => destinationMember.JobId, memberOptions => memberOptions.Ignore())
                .ForMember(destinationMember => destinationMember.RunningJobId, memberOptions => memberOptions.Ignore())
                ;

            // Only a Backup policy can be converted, into a FileBackupJob. Any other JobType
            // throws with the JobType name. MemberList.Destination checks that every web job
            // member is covered. A zero ID is treated as absent: a PolicyId of 0 gives a null
            // JobId, while 42 stays 42, and RunningJobId follows the same rule. JobName falls back
            // to BasicData.PolicyName when Name is null.
            CreateMap<Service.BLL.BackupPolicy2, Web.Common.Models.Jobs.Job>(MemberList.Destination)
                .ConstructUsing((source, context) => source.JobType switch
                {
                    JobType.Backup => context.Mapper.Map<Service.BLL.BackupPolicy2, FileBackupJob>(source),
                    _ => throw new NotSupportedException(source.JobType.ToString())
                })
                .ForMember(destinationMember => destinationMember.JobId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.BasicData.PolicyId == 0 ? (long?)null : sourceMember.BasicData.PolicyId))
                .ForMember(destinationMember => destinationMember.RunningJobId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.RunningJobId == 0 ? (long?)null : sourceMember.RunningJobId))
                .ForMember(destinationMember => destinationMember.JobName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Name ?? sourceMember.BasicData.PolicyName));

            // Mappings for Service.BLL.BackupPolicy2
            CreateMap<Web.Common.Models.Jobs.Job, Service.BLL.BackupPolicyBasicData>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.PolicyId, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobId))
                .ForMember(destinationMember => destinationMember.PolicyName, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.JobName))
                .ForMember(destinationMember => destinationMember.PolicyDescription, memberOptions => memberOptions.MapFrom(sourceMember => string.Empty))
                .ForMember(destinationMember => destinationMember.PolicySelectionType, memberOptions => memberOptions.MapFrom<PolicySelectionTypeResolver>());
        }
    }
}
