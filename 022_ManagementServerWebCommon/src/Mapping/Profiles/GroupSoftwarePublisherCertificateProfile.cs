using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.SoftwarePublisherCertificates;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Maps <see cref="GroupSoftwarePublisherCertificate"/> database model objects to <see cref="GroupSoftwarePublisherCertificate"/>.
    /// </summary>
    public class GroupSoftwarePublisherCertificateProfile : Profile
    {
        /// <summary>
        /// Entity and web model share the class name, so both are fully qualified; mapping is by
        /// matching property names and one-way only.
        /// </summary>
        public GroupSoftwarePublisherCertificateProfile()
        {
            // Model to business logic object
            CreateMap<Database.Model.GroupSoftwarePublisherCertificate, Models.SoftwarePublisherCertificates.GroupSoftwarePublisherCertificate>();
        }
    }
}
