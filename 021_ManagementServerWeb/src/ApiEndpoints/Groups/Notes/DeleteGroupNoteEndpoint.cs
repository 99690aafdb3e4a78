/*
 * Deletes a single note from a group through the route Groups({key1})/Notes({key2}). The handler
 * first confirms that the group exists and that the caller can access it. It then looks up the
 * note by both group id and note id, removes it and saves, returning 204 No Content. Because the
 * note lookup is scoped to the group, a note id that belongs to another group is reported as not
 * found instead of being deleted.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Notes
{
    [ControllerName("Groups")]
    public class DeleteGroupNoteEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly UserService userService;

        public DeleteGroupNoteEndpoint(
            ManagementServerDatabase database,
            UserService userService
            )
        {
            this.database = database;
            this.userService = userService;
        }

        /// <summary>
        /// key1 is the group id and key2 is the note id, in the order they appear in the OData
        /// path.
        /// </summary>
        [HttpDelete]
        [ODataRoute("Groups({key1})/Notes({key2})")]
        [ActionName("DeleteNote")]
        [AuthorizeAnyRole("EditGroups", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("DeleteGroupNote")]
        [OpenApiTags("Groups")]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus404NotFoundResponse()]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromODataUri] long key1, [FromODataUri] long key2)
        {
            // Group existence is checked before access, so an unknown group yields not-found
            // rather than 403.
            if (!database.groups.Any(x => x.GroupId == key1))
                throw new GroupIdNotFoundException(key1);

            if (!userService.IsGroupAccessible(key1))
                throw new StatusCodeException(StatusCodes.Status403Forbidden);

            // Matching on both keys ties the note to the group already authorised above. For
            // example, with note 7 in group 2, a request for Groups(1)/Notes(7) finds nothing and
            // throws.
            var groupNote = database.group_notes.SingleOrDefault(x => x.GroupId == key1 && x.NoteId == key2);
            if (groupNote == null)
                throw new GroupNoteNotFoundException(key2);

            database.group_notes.Remove(groupNote);
            // The removal takes effect only when SaveChanges runs. A failure there propagates as
            // an exception, not as 204.
            database.SaveChanges();

            return NoContent();
        }
    }
}
