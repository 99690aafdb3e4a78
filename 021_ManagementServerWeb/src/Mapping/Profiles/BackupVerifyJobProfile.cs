/*
 * Registers the AutoMapper map that builds a BackupVerifyJob from a BackupPolicy2.
 */
namespace ManagementServer.Web.Mapping.Profiles
{
    using AutoMapper;

    using ManagementServer.Service.BLL;
    using ManagementServer.Web.Common.Models.Jobs;

    public class BackupVerifyJobProfile : global::AutoMapper.Profile
    {
        public BackupVerifyJobProfile()
        {
            // IncludeBase reuses the BackupPolicy2-to-Job map's member configuration for the
            // fields shared with Job.
            this.CreateMap<BackupPolicy2, BackupVerifyJob>(MemberList.Destination)
                .IncludeBase<BackupPolicy2, Job>();
        }
    }
}
