/*
 * Handles a POST that creates a group from a CreateGroupRequest, in two phases. First it checks
 * the parent group, the caller's roles and the requested users, and records each failure in
 * ModelState so that all messages come back together in one validation problem. Only if no failure
 * was recorded does it build the group entity with its notes, users and setup installers. It then
 * saves them in one SaveChanges call, tells the management service to drop its cached groups, and
 * returns the mapped Group as a Created response.
 */
using System;
using System.Linq;
using AutoMapper;
using Hellang.Middleware.ProblemDetails;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Helpers;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.Validation;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using Group = ManagementServer.Web.Common.Models.Group;

namespace ManagementServer.Web.ApiEndpoints.Groups.Create
{
    [ControllerName("Groups")]
    public class CreateGroupEndpoint
            : ODataEndpointBaseSync.WithRequest<CreateGroupRequest>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly UserService userService;
        private readonly IUserProvider userProvider;
        private readonly IDateTimeProvider dateTimeProvider;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;

        public CreateGroupEndpoint(
            ManagementServerDatabase database,
            IMapper mapper,
            UserService userService,
            IUserProvider userProvider,
            IDateTimeProvider dateTimeProvider,
            ManagementServiceClientProxyFactory managementServiceClientProxyFactory)
        {
            this.userProvider = userProvider;
            this.database = database;
            this.mapper = mapper;
            this.userService = userService;
            this.dateTimeProvider = dateTimeProvider;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
        }

        /// <summary>
        /// The role attribute admits callers who hold either EditGroups or AccessAllGroups; the
        /// checks in the body then decide whether such a caller may set the parent and the users.
        /// </summary>
        [HttpPost]
        [ODataRoute("Groups")]
        [ActionName("PostGroups")]
        [AuthorizeAnyRole("EditGroups", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("CreateGroup")]
        [OpenApiTags("Groups")]
        [ConsumesJson]
        [OpenApiRequestExample(typeof(CreateGroupRequest), typeof(Examples.CreateGroupRequestExamples))]
        [OpenApiResponseExample(StatusCodes.Status201Created, typeof(Examples.CreateGroupResponseExample))]
        [RequiresValidModelState]
        [ProducesODataStatus201CreatedResponse(typeof(Group))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IActionResult Handle([FromBody] CreateGroupRequest request)
        {
            // When a parent is given it must exist and be accessible to the caller; existence is
            // checked first, so a missing id reports "could not be found" rather than an access
            // error.
            if (request.ParentGroupId != null)
            {
                group parentGroup = database.groups.SingleOrDefault(x => x.GroupId == request.ParentGroupId);

                if (parentGroup != null)
                {
                    if (!userService.IsGroupAccessible(request.ParentGroupId.Value))
                    {
                        ModelState.AddModelError(string.Empty, "You are not authorized to set this group's parent.");
                    }
                }
                else
                {
                    ModelState.AddModelError(string.Empty, "The parent group could not be found.");
                }
            }
            else if (!User.IsInRole("AccessAllGroups"))
            {
                ModelState.AddModelError(string.Empty, "You are not authorized to create a group without a parent.");
            }

            // Adding members also needs the EditUsers role; an empty Users collection skips this
            // check.
            if (request.Users.Any() && !User.IsInRole("EditUsers"))
            {
                ModelState.AddModelError(string.Empty, "You are not authorized to add user to the group.");
            }

            // All errors above are reported together, and returning here happens before anything
            // is added to the database context.
            if (!ModelState.IsValid)
            {
                return ValidationProblem(ModelState);
            }

            var userName = userProvider.GetName();
            var apiGroup = database.groups.Add(new group()
            {
                GroupName = request.Name,
                Description = request.Description,
                ParentGroupId = request.ParentGroupId
            });

            // Each note is stamped with the caller's name and the current UTC time from the
            // provider rather than values from the request.
            foreach (var note in request.Notes)
            {
                apiGroup.group_notes.Add(new group_notes
                {
                    UserName = userName,
                    Note = note.Note,
                    CreationDate = dateTimeProvider.UtcNow
                });
            }

            foreach (var userUri in request.Users)
            {
                // Users arrive as entity links, of the form .../api/Users(1) used in the request
                // examples, and are reduced to their numeric key; an unknown key throws before
                // SaveChanges, so the group is not saved.
                long userId = Request.GetKeyValue<long>(userUri);

                user apiUser = database.users.Where(x => x.UserId == userId).SingleOrDefault()
                           ?? throw new Exceptions.UserNotFoundException(userId);

                apiGroup.users.Add(apiUser);
            }

            foreach (var backupClientSetupInstaller in request.BackupClientSetupInstallers)
            {
                // Installers are resolved the same way but by a Guid key, and a missing one also
                // throws before the save.
                var backupClientSetupInstallerGuid = Request.GetKeyValue<Guid>(backupClientSetupInstaller);

                Database.Model.BackupClientSetupInstaller db = database.BackupClientSetupInstallers.Where(x => x.BackupClientSetupInstallerGuid == backupClientSetupInstallerGuid).SingleOrDefault()
                           ?? throw new Exceptions.BackupClientSetupInstallerNotFoundException(backupClientSetupInstallerGuid);

                apiGroup.BackupClientSetupInstallers.Add(db);
            }

            database.SaveChanges();

            // The cache is invalidated only after the save has succeeded; the proxy is disposed at
            // the end of the using block.
            using (var proxy = managementServiceClientProxyFactory.Create())
            {
                proxy.InvalidateCache(new[] { "group" });
            }

            // Mapping follows the save, so the response reflects the entity as stored.
            var result = mapper.Map<Group>(apiGroup);

            return Created(result);
        }
    }
}
