/*
 * Handles writes to storage servers: full replacement, partial update and delete, each requiring
 * the EditStorageServers role. PUT maps the incoming ObnoLorStorageServer to a storage_server
 * entity and attaches it as modified, without loading the stored row first. PATCH loads the
 * tracked entity, applies only the properties sent, validates the result, and responds with the
 * entity mapped back to ObnoLorStorageServer. On a concurrency failure, both PUT and PATCH ask
 * StorageServerExists whether the row is still there: they answer 404 if it is gone and rethrow
 * otherwise. Delete refuses a server that still has cloud storage accounts.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace ManagementServer.Web.Controllers.OData
{

    [ODataAuthorize]
    [ODataRoutePrefix("StorageServers")]
    public class StorageServersController : BaseODataController
    {
        public StorageServersController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator) : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
        }

        /// <summary>
        /// Update a storage server by storage server Id.
        /// </summary>
        /// <remarks>Requires EditStorageServers permission.</remarks>
        /// <response code="204">No Content</response>
        [HttpPut]
        [ODataRoute("({key})")]
        [HttpPut]
        [Authorize(Roles = "EditStorageServers")]
        [ConsumesJson]
        [OpenApiOperation("UpdateStorageServer")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Put([FromRoute] long key, [FromBody] ObnoLorStorageServer update)
        {
            // Model state is checked first, so a malformed body is rejected before the key
            // comparison or any database work.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Example: PUT StorageServers(3) with StorageServerId 4 throws ValidationException, so
            // the row updated is always the one named in the URL.
            if (key != update.StorageServerId)
            {
                throw new ValidationException("The key from the url must match the key of the entity in the body");
            }

            var storageServer = Mapper.Map<storage_server>(update);
            // Marking the mapped entity Modified makes SaveChanges issue an update for its
            // properties, without loading the existing row; a missing row surfaces only as the
            // concurrency exception below.
            Database.Entry(storageServer).State = System.Data.Entity.EntityState.Modified;

            try
            {
                Database.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // After a concurrency failure, a row that no longer exists becomes 404; any other
                // conflict is rethrown to the caller.
                if (!StorageServerExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(update);
        }

        /// <summary>
        /// Update a storage server by storage server Id.
        /// </summary>
        /// <remarks>Requires EditStorageServers permission.</remarks>
        /// <response code="204">No Content</response>
        [AcceptVerbs("PATCH")]
        [HttpPatch]
        [ODataRoute("({key})")]
        [Authorize(Roles = "EditStorageServers")]
        [ConsumesJson]
        [OpenApiOperation("PatchStorageServer")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Patch([FromRoute] long key, Delta<ObnoLorStorageServer> patch)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Unlike PUT, PATCH loads the stored row, so an unknown key yields 404 before any
            // change is applied.
            var storageServer = Database.storage_servers.Find(key);
            if (storageServer == null)
            {
                return NotFound();
            }

            // Only the properties present in the request change on the tracked entity; the others
            // keep their stored values.
            patch.Patch(storageServer);

            // The earlier ModelState check saw only the delta, so the merged entity is validated
            // again before saving.
            var isValid = TryValidateModel(storageServer);
            if (!isValid)
            {
                return BadRequest(ModelState);
            }

            try
            {
                Database.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!StorageServerExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response is built from the saved entity, so it shows both the patched and the
            // untouched values.
            var updatedDto = Mapper.Map<ObnoLorStorageServer>(storageServer);
            return Updated(updatedDto);
        }

        /// <summary>
        /// Remove a storage server by storage server Id.
        /// </summary>
        /// <response code="204">No Content</response>
        [HttpDelete]
        [ODataRoute("({key})")]
        [Authorize(Roles = "EditStorageServers")]
        [OpenApiOperation("DeleteStorageServer")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Delete([FromRoute] long key)
        {
            // Delete has no key-matching or model-state step; the key alone selects the row.
            storage_server storageServer = Database.storage_servers.Find(key);
            if (storageServer == null)
            {
                return NotFound();
            }

            // A server that still has cloud storage accounts is refused with 400, and nothing is
            // removed.
            if (storageServer.CloudStorageAccounts.Any())
            {
                return BadRequest("A storage server which contains cloud storage accounts cannot be deleted.");
            }

            Database.storage_servers.Remove(storageServer);
            Database.SaveChanges();

            return NoContent();
        }

        private bool StorageServerExists(long key)
        {
            // Used only after a concurrency failure, to tell a deleted row apart from a
            // conflicting edit.
            return Database.storage_servers.Count(e => e.StorageServerId == key) > 0;
        }
    }
}
