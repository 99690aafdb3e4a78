/*
 * Maps notifications between the database row and the web model in both directions by member name.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
    using AutoMapper;
    using ManagementServer.Web.Common.Models;

    public class NotificationProfile : Profile
    {
        public NotificationProfile()
        {
            this.CreateMap<Database.Model.notification, Notification>();

            this.CreateMap<Notification, Database.Model.notification>();
        }
    }
}
