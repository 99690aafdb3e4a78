/*
 * Converts between FileBackupJob and BackupPolicy2 in both directions, pairing the job's
 * Destination with the policy's Device.
 */
using AutoMapper;

using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs;

namespace ManagementServer.Web.Mapping.Profiles
{
    public class FileBackupJobProfile : Profile
    {
        public FileBackupJobProfile()
        {
            CreateMap<FileBackupJob, BackupPolicy2>(MemberList.Source)
                .ForMember(destinationMember => destinationMember.Device,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Destination));

            // Starts from the BackupPolicy2-to-Job member settings, so members shared with Job map
            // the same way for each job type, and then adds the Device rename.
            CreateMap<BackupPolicy2, FileBackupJob>()
                .IncludeBase<BackupPolicy2, Job>()
                .ForMember(destinationMember => destinationMember.Destination,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Device));
        }
    }
}
