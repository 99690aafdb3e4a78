/*
 * Lets the signed-in user read, create, patch and replace a preference record through OData routes
 * under UserPreferences. Each action identifies the caller by the name from UserProvider and
 * compares it with the user linked to the stored row. Patch and Put load the row with its user and
 * answer 403 when it belongs to someone else, while Post ties the new row to the caller's id. Rows
 * are mapped to and from the shared UserPreference model with AutoMapper and saved through the
 * Database context inherited from BaseODataController.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;
using UserPreference = ManagementServer.Web.Common.Models.UserPreference;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataAuthorize]
    [ODataRoutePrefix("UserPreferences")]
    public class UserPreferencesController : BaseODataController
    {
        /// <summary>
        /// Every dependency goes straight to the base class, which exposes them as Mapper,
        /// UserProvider, Database and so on.
        /// </summary>
        public UserPreferencesController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator) : base(
            mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        [HttpGet]
        [ODataRoute]
        [EnableSecureQuery]
        [ProducesStatus200OKResponse(typeof(UserPreference))]
        [OpenApiOperation("GetUserPreference")]
        public UserPreference Get()
        {
            var userName = UserProvider.GetName();
            // SingleOrDefault throws if the user has more than one preference row. With none, an
            // empty UserPreference with default values is returned instead of 404.
            var userPreference = Database.user_preferences.SingleOrDefault(x => x.user.UserName == userName);

            if (userPreference == null)
                return new UserPreference();

            return Mapper.Map<user_preference, UserPreference>(userPreference);
        }

        [AcceptVerbs("PATCH")]
        [ODataRoute("({key})")]
        [OpenApiOperation("PatchUserPreference")]
        [ConsumesJson]
        [ProducesStatus204NoContentResponse]
        public IActionResult Patch([FromRoute] long key, Delta<UserPreference> patch)
        {
            if (!ModelState.IsValid)
                return BadRequest(ModelState);

            // Include loads the owning user with the row so the ownership check below can read its
            // UserName.
            var userPreferenceFromDb = Database.user_preferences.Include(x => x.user).SingleOrDefault(x => x.UserPreferenceId == key);
            if (userPreferenceFromDb == null)
                return NotFound();

            var userName = UserProvider.GetName();
            if (userPreferenceFromDb.user.UserName != userName)
                throw new StatusCodeException(StatusCodes.Status403Forbidden);

            // Copies the properties sent in the request onto the tracked database row before
            // validation and saving.
            patch.Patch(userPreferenceFromDb);

            // Validate updated user preference
            var isValid = TryValidateModel(userPreferenceFromDb);
            // Validation runs after the changes are applied, so a patch that breaks a rule is
            // rejected before anything is saved.
            if (!isValid)
                return BadRequest(ModelState);

            try
            {
                Database.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure on a row that no longer exists becomes 404; any other
                // concurrency conflict is rethrown.
                if (!UserPreferenceExists(key))
                    return NotFound();
                throw;
            }

            var userPreference = Mapper.Map<user_preference, UserPreference>(userPreferenceFromDb);

            // Updated wraps the mapped row; OData answers 204 unless the client asks for the
            // representation through its Prefer header.
            return Updated(userPreference);
        }

        [HttpPost]
        [ODataRoute]
        [OpenApiOperation("CreateUserPreference")]
        [ConsumesJson]
        [ProducesODataStatus201CreatedResponse(typeof(UserPreference))]
        public IActionResult Post([FromBody] UserPreference userPreference)
        {
            if (!ModelState.IsValid)
                return BadRequest(ModelState);

            var updatedUserPreferenceFromDb = Mapper.Map<UserPreference, user_preference>(userPreference);
            var userName = UserProvider.GetName();
            // Single throws if no users row matches the signed-in name, so such a caller gets an
            // exception rather than a 400.
            var currentUserId = Database.users.Single(x => x.UserName == userName).UserId;
            // Setting UserId here ties the new row to the caller whatever the mapping produced
            // from the body.
            updatedUserPreferenceFromDb.UserId = currentUserId;
            Database.user_preferences.Add(updatedUserPreferenceFromDb);
            Database.SaveChanges();
            // Mapping back after SaveChanges makes the Created response reflect the saved row,
            // including any key assigned on insert.
            userPreference = Mapper.Map<user_preference, UserPreference>(updatedUserPreferenceFromDb);

            return Created(userPreference);
        }

        [ODataRoute("({key})")]
        [OpenApiOperation("UpdateUserPreference")]
        [ConsumesJson]
        [ProducesStatus204NoContentResponse]
        public IActionResult Put([FromRoute] long key, [FromBody] UserPreference update)
        {
            if (!ModelState.IsValid)
                return BadRequest(ModelState);

            // The body's id must equal the route key; for example, PUT UserPreferences(5) with
            // UserPreferenceId 7 fails with a validation error.
            if (key != update.UserPreferenceId)
                throw new ValidationException("The key from the url must match the key of the entity in the body");

            var userPrefFromDb = Database.user_preferences.Include(x => x.user).SingleOrDefault(x => x.UserPreferenceId == key);

            if (userPrefFromDb == null)
                return NotFound();

            var userName = UserProvider.GetName();
            if (userPrefFromDb.user.UserName != userName)
                throw new StatusCodeException(StatusCodes.Status403Forbidden);

            // Only TimeZone and Culture are copied from the body; its other fields are ignored.
            userPrefFromDb.TimeZone = update.TimeZone;
            userPrefFromDb.Culture = update.Culture;
            Database.SaveChanges();
            // The response echoes the request body, not the stored row.
            return Updated(update);
        }

        /// <summary>
        /// Called only after a concurrency failure, to tell a deleted row apart from a conflicting
        /// edit.
        /// </summary>
        private bool UserPreferenceExists(long key)
        {
            return Database.user_preferences.Any(e => e.UserPreferenceId == key);
        }
    }
}
