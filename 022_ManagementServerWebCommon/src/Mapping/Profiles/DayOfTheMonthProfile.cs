using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    /// <summary>
    /// Maps days_of_the_month database model object to <see cref="DayOfTheMonth"/>.
    /// </summary>
    public class DayOfTheMonthProfile : Profile
    {
        /// <summary>
        /// Only Day is mapped explicitly; any other destination member relies on AutoMapper
        /// matching it by name, and an unmatched one fails configuration validation.
        /// </summary>
        public DayOfTheMonthProfile()
        {
            // Model to business logic object
            CreateMap<days_of_the_month, DayOfTheMonth>()
                .ForMember(destinationMember => destinationMember.Day,
                    memberOptions => memberOptions.MapFrom(sourceMember => sourceMember.Day));
        }
    }
}
