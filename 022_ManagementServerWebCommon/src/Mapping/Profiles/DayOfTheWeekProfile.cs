/*
 * Registers an AutoMapper map from the days_of_the_week database model to DayOfTheWeek, matching
 * members by name only.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class DayOfTheWeekProfile : Profile
    {
        public DayOfTheWeekProfile()
        {
            // Model to business logic object
            CreateMap<days_of_the_week, DayOfTheWeek>();
        }
    }
}
