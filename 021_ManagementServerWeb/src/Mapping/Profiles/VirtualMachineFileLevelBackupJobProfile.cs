/*
 * Maps BackupPolicy2 to VirtualMachineFileLevelBackupJob, reusing all member settings of the
 * BackupPolicy2 to Job map, which must also exist.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class VirtualMachineFileLevelBackupJobProfile : Profile
    {
        public VirtualMachineFileLevelBackupJobProfile()
        {
            CreateMap<BackupPolicy2, VirtualMachineFileLevelBackupJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
