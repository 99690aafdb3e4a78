/*
 * Registers an AutoMapper map that turns job_status database records into BackupStatus objects.
 */
using AutoMapper;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    public class BackupStatusProfile : Profile
    {
        public BackupStatusProfile()
        {
            // Without member configuration, properties are paired by matching names.
            CreateMap<job_status, BackupStatus>();
        }
    }
}
