/*
 * Registers AutoMapper maps in both directions between the web UserPreference model and the
 * user_preference database row, using only member-name conventions.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Common.Mapping.Profiles
{
    public class UserPreferenceProfile : Profile
    {
        public UserPreferenceProfile()
        {
            CreateMap<UserPreference, user_preference>();

            CreateMap<user_preference, UserPreference>();
        }
    }
}
