/*
 * Serves as the common base for the OData controllers here. It stores the mapper, current-user
 * provider, user service, database context and permission validator that each subclass constructor
 * passes in. It also offers checks that end the request with a status-code exception when the
 * current user may not reach a group, a storage server within a group, or a trigger. The Validate
 * methods return nothing and throw 403 on denial, so a caller goes on only when access is allowed.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using System;
using System.Linq;

namespace ManagementServer.Web.Controllers.OData
{
    public abstract class BaseODataController : ODataController
    {
        public BaseODataController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator)
        {
            Mapper = mapper;
            UserProvider = userProvider;
            UserService = userService;
            Database = database;
            HttpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
        }

        protected IMapper Mapper { get; set; }

        protected IUserProvider UserProvider { get; set; }

        protected UserService UserService { get; set; }

        protected ManagementServerDatabase Database { get; set; }

        protected HttpEndpointPermissionsValidator HttpEndpointPermissionsValidator { get; set; }

        protected void ValidateGroupPermission(long groupId)
        {
            if (!UserService.IsGroupAccessible(groupId))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }
        }

        protected void ValidateTriggerPermission(long actionId)
        {
            if (!IsTriggerAccessible(actionId))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }
        }

        /// <summary>
        /// Finds the current user by name with Single, which throws if no user or more than one
        /// user has that name. A missing action gives a 404 rather than false. Otherwise the action
        /// is accessible only when its UserId equals the current user's id.
        /// </summary>
        protected bool IsTriggerAccessible(long actionId)
        {
            string username = UserProvider.GetName();
            long userId = Database.users.Single(u => u.UserName == username).UserId;

            var action = Database.actions.SingleOrDefault(x => x.ActionId == actionId);
            if (action == null)
            {
                throw new StatusCodeException(StatusCodes.Status404NotFound);
            }

            return action.UserId == userId;
        }

        protected void ValidateStorageServerGroupPermission(long storageServerId, long groupId)
        {
            if (!UserService.IsStorageServerGroupAccessible(storageServerId, groupId))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }
        }
    }
}
