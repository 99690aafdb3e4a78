/*
 * Returns the integer selection type for BackupPolicyBasicData as an AutoMapper value resolver,
 * choosing it from the job's runtime type: file backup 0, image 1, virtual machine file level 2,
 * virtual machine replication 3.
 */
using System;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Common.Mapping.Resolvers
{
    public class PolicySelectionTypeResolver : IValueResolver<Job, BackupPolicyBasicData, int>
    {
        /// <summary>
        /// Switch arms are tested top to bottom, so a job matching several patterns takes the first
        /// one. Any other job type throws NotImplementedException with its type name, so a new Job
        /// subclass needs its own arm here.
        /// </summary>
        public int Resolve(Job source, BackupPolicyBasicData destination, int destMember, ResolutionContext context) =>
            source switch
            {
                FileBackupJob _ => 0,
                VirtualMachineFileLevelBackupJob _ or HyperVVirtualMachineFileLevelBackupJob _ or VMwareVirtualMachineFileLevelBackupJob _ => 2,
                VirtualMachineReplicationBackupJob _ or HyperVVirtualMachineReplicationBackupJob _ or VMwareVirtualMachineReplicationBackupJob _ => 3,
                ImageBackupJob _ => 1,
                _ => throw new NotImplementedException(source.GetType().ToString())
            };
    }
}
