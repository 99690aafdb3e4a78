/*
 * Lists, reads and deletes notifications that belong to alert triggers. Every action requires an
 * alerts permission, and deletion requires EditAlerts. The list is scoped to the current user's
 * triggers, while the single-item read and the delete look up the notification directly and then
 * check the caller's right to its trigger through the ActionId. A failed lookup ends as 404: the
 * read throws it because it returns a model, and the delete returns it.
 */
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataRoutePrefix("Notifications")]
    [ODataAuthorize]
    public class NotificationsController : BaseODataController
    {
        public NotificationsController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
            : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        /// <summary>
        /// Get notifications
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [EnableSecureQuery(MaxExpansionDepth = 3)]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAlerts, ManagementServer.Common.PermissionConstants.EditAlerts)]
        [OpenApiOperation("GetNotifications")]
        public IQueryable<Notification> Get()
        {
            // The current user's name decides which triggers, and so which notifications, appear
            // in the list.
            var userName = UserProvider.GetName();

            // SelectMany flattens the notifications of each returned trigger into one queryable
            // sequence, which is then projected to the Notification model.
            return Database
                .UserTriggers(userName)
                .Include(x => x.notifications)
                .SelectMany(x => x.notifications)
                .ProjectTo<Notification>(Mapper.ConfigurationProvider);

        }

        /// <summary>
        /// Get notification by notification id
        /// </summary>
        /// <param name="key">The id of the notification</param>
        /// <returns></returns>
        [ODataRoute("({key})")]
        [EnableSecureQuery]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAlerts, ManagementServer.Common.PermissionConstants.EditAlerts)]
        [OpenApiOperation("GetNotification")]
        public Notification Get([FromRoute] long key)
        {
            // This action returns the model itself rather than an IActionResult, so a missing row
            // is signalled by throwing a StatusCodeException carrying 404.
            var notification = Database.notifications.SingleOrDefault(x => x.NotificationId == key);

            if (notification is null)
            {
                throw new StatusCodeException(StatusCodes.Status404NotFound);
            }

            // The permission is checked against the owning trigger's id only after the row is
            // found, so an unknown id answers 404 before any permission check.
            ValidateTriggerPermission(notification.ActionId);

            return Mapper.Map<notification, Notification>(notification);
        }

        /// <summary>
        /// Delete an email distribution notification
        /// </summary>
        /// <param name="key">Id of the notification to delete</param>
        /// <returns></returns>
        [ODataRoute("({key})")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditAlerts)]
        [OpenApiOperation("DeleteNotification")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Delete([FromRoute] long key)
        {
            // Find looks up by primary key and can return an entity the context already tracks
            // without querying the database.
            var notification = Database.notifications.Find(key);

            if (notification is null)
            {
                return NotFound();
            }

            ValidateTriggerPermission(notification.ActionId);

            // Remove only marks the entity. SaveChanges issues the delete, and both run after the
            // trigger permission check.
            Database.notifications.Remove(notification);
            Database.SaveChanges();

            return NoContent();
        }
    }
}
