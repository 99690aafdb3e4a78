/*
 * Maps UserPreference and user_preference in both directions by AutoMapper name matching alone,
 * with no member configuration.
 */
using System.Web;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Models;

namespace ManagementServer.Web.Mapping.Profiles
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
