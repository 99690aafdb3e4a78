/*
 * AutoMapper maps the role entity to the Role model and back.
 */
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    using AutoMapper;

    public class RoleProfile : Profile
    {
        public RoleProfile()
        {
            // StopJobs is taken from StartBackupJobs, so the source's own StopJobs value is never
            // read and both members end up equal.
            CreateMap<role, Role>()
                .ForMember(destinationMember => destinationMember.StopJobs, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StartBackupJobs));

            // The reverse map applies the same rule, so StopJobs again follows StartBackupJobs.
            CreateMap<Role, role>()
                .ForMember(destinationMember => destinationMember.StopJobs, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.StartBackupJobs));
        }
    }
}
