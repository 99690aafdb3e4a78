using AutoMapper;
using ManagementServer.DataEntities;

namespace ManagementServer.Service.BLL.Mapping.Profiles
{
    /// <summary>
    /// Represents the implementation of  <see cref="Profile" /> to map the notifications data-entities and data-contracts.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This profile has been implemeted using <a href="http://automapper.org/">AutoMapper</a> library.
    /// </para>
    /// </remarks>
    /// <seealso cref="AgentAlertsNotificationInfo" />
    /// <seealso cref="backup_alerts_notifications" />
    /// <seealso cref="BackupFailureErrors" />
    /// <seealso cref="device_backup_error" />
    /// <seealso cref="BackupFailureEvents" />
    /// <seealso cref="device_notification_event" />
    /// <seealso cref="Notification" />
    /// <seealso cref="device_notification" />
    /// <seealso cref="AutoMapper.Profile" />
    public class NotificationProfile : Profile
    {
        /// <summary>
        /// Configures the profile for implementation.
        /// </summary>
        protected override void Configure()
        {
            // Notification maps are defined in both directions with no custom rules, so members
            // are matched by name only.
            Mapper.CreateMap<device_notification, Notification>();
            Mapper.CreateMap<device_notification_event, BackupFailureEvents>();
            Mapper.CreateMap<device_backup_error, BackupFailureErrors>();
            // Any member name that differs between an entity and its contract is left unset, with
            // no error here.
            Mapper.CreateMap<backup_alerts_notifications, AgentAlertsNotificationInfo>();
            Mapper.CreateMap<Notification, device_notification>();
            Mapper.CreateMap<BackupFailureEvents, device_notification_event>();
            Mapper.CreateMap<BackupFailureErrors, device_backup_error>();
            Mapper.CreateMap<AgentAlertsNotificationInfo, backup_alerts_notifications>();
        }
    }
}
