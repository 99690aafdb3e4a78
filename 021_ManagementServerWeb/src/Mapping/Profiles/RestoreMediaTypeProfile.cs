/*
 * Maps the web restore media type onto the service-layer type by member name.
 */
using AutoMapper;

namespace ManagementServer.Web.Mapping.Profiles {
    public class RestoreMediaTypeProfile : Profile {
        public RestoreMediaTypeProfile() {
            CreateMap<Web.Common.Models.Jobs.RestoreMediaType, Service.BLL.RestoreMediaType>();
        }
    }
}
