/*
 * Maps notification interval type database rows to the web model by member name.
 */
namespace ManagementServer.Web.Common.Mapping.Profiles
{
    using AutoMapper;

    public class NotificationIntervalTypeProfile : Profile
    {
        public NotificationIntervalTypeProfile()
        {
            this.CreateMap<Database.Model.notification_interval_types, Web.Common.Models.NotificationIntervalType>();
        }
    }
}
