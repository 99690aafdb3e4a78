/*
 * Maps BackupPolicy2 to VirtualMachineReplicationBackupJob, reusing all member settings of the
 * BackupPolicy2 to Job map, which must also exist.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class VirtualMachineReplicationBackupJobProfile : Profile
    {
        public VirtualMachineReplicationBackupJobProfile()
        {
            CreateMap<BackupPolicy2, VirtualMachineReplicationBackupJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
