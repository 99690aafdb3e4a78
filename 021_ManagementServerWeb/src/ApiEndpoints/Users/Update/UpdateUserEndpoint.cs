/*
 * Applies a partial OData update to one user. The handler maps the database row to the web User
 * model and checks the sent properties against a list of editable fields, which grows with the
 * caller's roles. It applies the patch to that model and runs UserValidator on the result. Only
 * after that does it map the model back onto the tracked row and save. The stored password, the
 * failed-attempt counters and LastModified get separate handling after the map back. Each refusal
 * returns a validation problem; a missing user throws UserNotFoundException.
 */
using AutoMapper;
using FluentValidation.AspNetCore;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.ApiEndpoints.Users.Update.Examples;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Users;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using User = ManagementServer.Web.Common.Models.User;
using UserNotFoundException = ManagementServer.Web.Exceptions.UserNotFoundException;

namespace ManagementServer.Web.ApiEndpoints.Users.Update
{
    [ControllerName("Users")]
    public class UpdateUserEndpoint : ODataEndpointBaseSync.WithRequest<long, Delta<User>>.WithResponse<IActionResult>
    {
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase database;
        private readonly UserRepository userRepository;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly IDateTimeProvider dateTimeProvider;

        public UpdateUserEndpoint(IMapper mapper,
            ManagementServerDatabase database,
            UserRepository userRepository,
            IStorageServerRepository storageServerRepository,
            IDateTimeProvider dateTimeProvider)
        {
            this.mapper = mapper;
            this.database = database;
            this.userRepository = userRepository;
            this.storageServerRepository = storageServerRepository;
            this.dateTimeProvider = dateTimeProvider;
        }

        // PATCH: /api/Users/1
        [HttpPatch]
        [ODataRoute("Users({key})")]
        [ActionName("PatchUser")]
        [AuthorizeAnyRole("EditUsers")]
        [EnableSecureQuery]
        [OpenApiOperation("PatchUser")]
        [OpenApiTags("Users")]
        [OpenApiRequestExample(typeof(Delta<User>), typeof(PatchUserRequestExample))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(PatchUserResponseExample))]
        [ConsumesJson]
        [ProducesJson]
        [RequiresValidModelState]
        [ProducesStatus200OKResponse(typeof(User))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromRoute] long key, [FromBody] Delta<User> request)
        {
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            var user = database.users.SingleOrDefault(x => x.UserId == key);
            if (user == null)
            {
                throw new UserNotFoundException(key);
            }

            // Cache the original password
            var originalPassword = user.UserPassword;
            // The patch is applied to this web-model copy, not to the entity, so any request
            // rejected below leaves the tracked row untouched.
            var updatedUserModel = mapper.Map<user, User>(user);

            // Any caller who reaches this method may change these fields. RoleId and Password join
            // them only for the matching role; otherwise they go into a map from field name to the
            // role that would allow it.
            var editableUserFields = new List<string> { "UserName", "EmailAddress", "Description", "Enabled", "IsApproved", "IsLockedOut", "Comments", "AlertRangeDays", "StorageServerGroup" };
            var nonEditableUserFields = new Dictionary<string, string>();

            // User here is the controller's signed-in principal, not the web User model aliased at
            // the top of the file.
            if (User.IsInRole("EditRoles"))
            {
                editableUserFields.Add("RoleId");
            }
            else
            {
                nonEditableUserFields.Add("RoleId", "EditRoles");
            }

            if (User.IsInRole("ResetUserPasswords"))
            {
                editableUserFields.Add("Password");
            }
            else
            {
                nonEditableUserFields.Add("Password", "ResetUserPasswords");
            }

            // ValidateReadOnlyFields receives the request, the unpatched model and both field
            // sets. Any errors it records in ModelState stop the request at the check right after.
            ValidateReadOnlyFields(request, updatedUserModel, editableUserFields, nonEditableUserFields);

            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            var updatePassword = false;
            var resetFailedPasswordAttemptCount = false;

            // Only properties present in the PATCH body count as changed. The new password is kept
            // only when its value can also be read from the request.
            var changedPropertyNames = request.GetChangedPropertyNames();
            if (changedPropertyNames.Contains("Password"))
            {
                if (request.TryGetPropertyValue("Password", out var passwordPropertyValue))
                {
                    updatePassword = true;
                }
            }

            // Locking through the API is refused: a change from false to true is rejected, while
            // true sent for an already locked user passes. Any false value, even for an unlocked
            // user, marks both failure counters to be reset to 0; for example, a count of 5
            // becomes 0.
            if (changedPropertyNames.Contains("IsLockedOut"))
            {
                if (request.TryGetPropertyValue("IsLockedOut", out var isLockedOutPropertyValue))
                {
                    if (!user.IsLockedOut && (bool)isLockedOutPropertyValue)
                    {
                        ModelState.AddModelError("IsLockedOut", "'IsLockedOut' can only be set to false.");
                        return ValidationProblem(ModelState);
                    }

                    if (!(bool)isLockedOutPropertyValue)
                    {
                        resetFailedPasswordAttemptCount = true;
                    }
                }
            }

            // Patch copies only the changed properties onto the model, and the read-only check
            // above has already limited which ones those can be.
            request.Patch(updatedUserModel);

            // The name's uniqueness is checked only when the name actually differs, and the storage
            // server group (which asks the backup server) only when it changes.
            var validator = new UserValidator<User>(userRepository, storageServerRepository, userNameMustBeUnique: user.UserName != updatedUserModel.UserName, storageServerGroupMustBeUnique: false, skipValidatingIfStorageServerGroupExistsOrIsUnique: user.StorageServerGroup == updatedUserModel.StorageServerGroup);
            // Validation runs on the patched model before the entity is touched. With a null
            // prefix, the errors land in ModelState under the bare property names.
            var validationResult = validator.Validate(updatedUserModel);
            if (!validationResult.IsValid)
            {
                validationResult.AddToModelState(ModelState, prefix: null);
                return ValidationProblem(ModelState);
            }

            // Only now does the patched model overwrite the tracked entity. Fields the request
            // never sent carry the values first read from the row.
            mapper.Map(updatedUserModel, user);

            // If the password didn't get updated set it back to the cached copy
            if (!updatePassword)
            {
                // Without this, the map back could replace the stored password with whatever value
                // the web model holds for it.
                user.UserPassword = originalPassword;
            }

            // The counters are reset after the map back so that the mapped values cannot overwrite
            // the zeros.
            if (resetFailedPasswordAttemptCount)
            {
                user.FailedPasswordAttemptCount = 0;
                user.FailedPasswordAnswerAttemptCount = 0;
            }

            // Drop the fractions of a second from the modification time.
            var now = dateTimeProvider.UtcNow;
            // Subtracting Ticks modulo TicksPerSecond (10,000,000) keeps whole seconds; for
            // example, a time 7,500,000 ticks (0.75 s) past a second loses exactly those ticks.
            // Kind is passed on, so a UTC value stays UTC.
            user.LastModified = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, now.Kind);

            // The password restore, counter reset and new timestamp are all written in this one
            // save.
            database.SaveChanges();

            // The response is mapped from the saved entity, so it shows the reset counters and the
            // new LastModified. Updated answers either 200 with this body or 204, following the
            // request's OData Prefer header.
            var userRecord = mapper.Map<user, User>(user);
            return Updated(userRecord);
        }
    }
}
