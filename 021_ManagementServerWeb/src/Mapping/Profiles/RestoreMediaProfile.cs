/*
 * Maps restore media records between the service layer and web models, and into list rows with UTC
 * timestamps.
 */
using AutoMapper;

namespace ManagementServer.Web.Mapping.Profiles {
    public class RestoreMediaProfile : Profile {
        public RestoreMediaProfile() {
            // MemberList.Destination makes validation require every web member to be mapped.
            CreateMap<Service.BLL.RestoreMedia, Web.Common.Models.Jobs.RestoreMedia>(MemberList.Destination);

            CreateMap<Web.Common.Models.Jobs.RestoreMedia, Service.BLL.RestoreMedia>();

            // A present CreatedOn is converted to UTC, with a value of Unspecified kind treated as
            // local time; a null stays null. Encrypted takes its value from IsProtected.
            CreateMap<Service.BLL.RestoreMedia, Common.Models.Jobs.RestoreMediaListResult>()
                .ForMember(destinationMember => destinationMember.CreatedOn, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.CreatedOn.HasValue ? sourceMember.CreatedOn.Value.ToUniversalTime() : (System.DateTime?)null))
                .ForMember(destinationMember => destinationMember.Encrypted, memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.IsProtected))
                ;
        }
    }
}
