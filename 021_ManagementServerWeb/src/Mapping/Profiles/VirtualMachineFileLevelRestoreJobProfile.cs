/*
 * Maps BackupPolicy2 to VirtualMachineFileLevelRestoreJob, reusing all member settings of the
 * BackupPolicy2 to Job map, which must also exist.
 */
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class VirtualMachineFileLevelRestoreJobProfile : Profile
    {
        public VirtualMachineFileLevelRestoreJobProfile()
        {
            CreateMap<BackupPolicy2, VirtualMachineFileLevelRestoreJob>()
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
