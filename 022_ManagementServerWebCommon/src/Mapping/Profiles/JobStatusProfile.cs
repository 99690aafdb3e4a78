/*
 * Maps job status between the database row, the service BackupStatus and the web JobStatus, where
 * the alias resolves JobStatus to the web model.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Common.Models.Jobs;
    using JobStatus = ManagementServer.Web.Common.Models.Jobs.JobStatus;

    public class JobStatusProfile : Profile
    {
        public JobStatusProfile()
        {
            this.CreateMap<Database.Model.job_status, JobStatus>()
                .ForMember(destinationMember => destinationMember.Value, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Value));

            // BackupStatus converts to the database row in one direction only; no
            // row-to-BackupStatus map is declared here.
            this.CreateMap<BackupStatus, Database.Model.job_status>();

            // This and the next map let BackupStatus and the web JobStatus convert in both
            // directions.
            this.CreateMap<JobStatus, BackupStatus>();

            this.CreateMap<BackupStatus, JobStatus>();
        }
    }
}
