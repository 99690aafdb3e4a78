/*
 * Adds a free-text note to a group. The request body is validated first and yields a validation
 * problem response if invalid. The handler then checks that the group exists and that the caller
 * can access it, builds a note row stamped with the caller's name and the current UTC time, saves
 * it, and returns the mapped note as an OData 201 Created result. All of this happens within one
 * call, and the steps must run in this order so that nothing is written for a missing or forbidden
 * group.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.ModelBinders;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Results;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Notes
{
    [ControllerName("Groups")]
    public class CreateGroupNoteEndpoint : ODataEndpointBaseSync.WithRequest<long, BaseGroupRequest.GroupNote>.WithResponse<ActionResult<GroupNote>>
    {
        private readonly ManagementServerDatabase database;
        private readonly UserService userService;
        private readonly IMapper mapper;
        /// <summary>
        /// Supplies the name of the current user, which is stored on the note as its author.
        /// </summary>
        private readonly IUserProvider userProvider;

        public CreateGroupNoteEndpoint(ManagementServerDatabase database, UserService userService, IUserProvider userProvider, IMapper mapper)
        {
            this.userProvider = userProvider;
            this.database = database;
            this.userService = userService;
            this.mapper = mapper;
        }

        
        [HttpPost]
        [ODataRoute("Groups({key})/Notes")]
        [ActionName("PostNotes")]
        [AuthorizeAnyRole("EditGroups", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("CreateGroupNote")]
        [OpenApiTags("Groups")]
        [OpenApiRequestExample(typeof(BaseGroupRequest.GroupNote), typeof(Examples.CreateGroupNoteRequestExample))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(Examples.CreateGroupNoteResponseExample))]
        [ProducesODataStatus201CreatedResponse(typeof(GroupNote))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus404NotFoundResponse("The group was not found.")]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<GroupNote> Handle([FromRoute] long key, [FromBody] BaseGroupRequest.GroupNote request)
        {
            // Model-binding and validation failures return a 400 validation problem before any
            // database access, so a bad body never triggers the existence or access checks.
            if (!ModelState.IsValid)
                return ValidationProblem(ModelState);

            // Any() checks only for existence without loading the group. A missing key throws
            // before the access check, matching the order used by the other group endpoints.
            if (!database.groups.Any(x => x.GroupId == key))
                throw new GroupIdNotFoundException(key);

            if (!userService.IsGroupAccessible(key))
                throw new StatusCodeException(StatusCodes.Status403Forbidden);

            // NoteId is not set here. GroupId comes from the route rather than the body, so a
            // client cannot attach a note to a different group than the one in the URL.
            var groupNote = new group_notes()
            {
                GroupId = key,
                UserName = userProvider.GetName(),
                CreationDate = DateTime.UtcNow,
                Note = request.Note
            };
            database.group_notes.Add(groupNote);
            // Add only stages the row. SaveChanges writes it, and without this call the response
            // would describe a note that was never stored.
            database.SaveChanges();

            // The mapping happens after the save, so the response reflects the entity as it stands
            // once saved, wrapped in a 201 Created OData result.
            return new CreatedODataResult<GroupNote>(mapper.Map<GroupNote>(groupNote));
        }
    }
}
