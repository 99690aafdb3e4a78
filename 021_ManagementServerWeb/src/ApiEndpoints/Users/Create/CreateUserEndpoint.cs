/*
 * Creates a user from a JSON body in stages: FluentValidation of the request, then role and per-id
 * permission checks for the optional group, storage server group and Amazon S3 compatible server
 * lists. Next come creation through the Identity user store, linking of those lists onto the
 * stored entity, and an optional registration email. Permission and lookup problems are collected
 * into ModelState rather than returned one at a time, so a single 400 lists every problem found.
 * The storage server found while checking storage server groups is kept in a local and reused when
 * the link rows are written. Success answers 201 with the new user mapped to the API model.
 */
using System.Linq;
using System.Data.Entity;
using System;

namespace ManagementServer.Web.ApiEndpoints.Users.Create
{
    using System.Threading.Tasks;
    using FluentValidation.AspNetCore; // ValidationResultExtension
    using Hellang.Middleware.ProblemDetails;
    using ManagementServer.BackupServerClient;
    using ManagementServer.BackupServerClient.WebApplication.Models;
    using ManagementServer.Database.Model;
    using ManagementServer.EFProviders.Security;
    using ManagementServer.Service.BLL.Repository;
    using ManagementServer.Web.Attributes;
    using ManagementServer.Web.Common.Models.Users;
    using ManagementServer.Web.Common.Providers; // IUserProvider
    using ManagementServer.Web.OData.Attributes;
    using ManagementServer.Web.OData.Endpoints;
    using ManagementServer.Web.Security;
    using ManagementServer.Web.Services;
    using ManagementServer.Web.Swagger;
    using ManagementServer.Web.Validation;
    using Microsoft.AspNet.OData.Routing;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Identity;
    using NSwag.Annotations;
    using Telerik.DataSource.Extensions;
    using static ManagementServer.Web.Common.Models.Users.CreateUserRequest;
    using AutoMapper;

    /// <summary>
    /// Async endpoint taking a CreateUserRequest, grouped with the other user endpoints under the
    /// Users controller name.
    /// </summary>
    [ControllerName("Users")]
    public class CreateUserEndpoint :
        ODataEndpointBaseAsync
            .WithRequest<CreateUserRequest>
            .WithResponse<IActionResult>
    {
        /// <summary>
        /// Persists the new ApplicationUser; the stored row is then read back through the database
        /// context by user name.
        /// </summary>
        private readonly IUserStore<ApplicationUser> applicationUserStore;
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        /// <summary>
        /// Answers the per-id accessibility questions asked by the three private validation
        /// helpers.
        /// </summary>
        private readonly UserService userService;
        private readonly IPasswordHasher<ApplicationUser> passwordHasher;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly StorageServerGroupRepository storageServerGroupRepository;
        private readonly IUserProvider userProvider;
        /// <summary>
        /// Used only to look the new user up again and issue the password reset token sent in the
        /// registration email.
        /// </summary>
        private readonly UserManager<ApplicationUser> applicationUserManager;
        private readonly EmailService emailService;
        /// <summary>
        /// Consumed only by the request validator built at the top of HandleAsync.
        /// </summary>
        private readonly UserRepository userRepository;

        public CreateUserEndpoint(
            IUserStore<ApplicationUser> applicationUserStore,
            IPasswordHasher<ApplicationUser> passwordHasher,
            ManagementServerDatabase database,
            IMapper mapper,
            UserService userService,
            IStorageServerRepository storageServerRepository,
            StorageServerGroupRepository storageServerGroupRepository,
            IUserProvider userProvider,
            UserManager<ApplicationUser> applicationUserManager,
            EmailService emailService,
            UserRepository userRepository
        )
        {
            this.applicationUserStore = applicationUserStore;
            this.database = database;
            this.mapper = mapper;
            this.userService = userService;
            this.passwordHasher = passwordHasher;
            this.storageServerRepository = storageServerRepository;
            this.storageServerGroupRepository = storageServerGroupRepository;
            this.userProvider = userProvider;
            this.applicationUserManager = applicationUserManager;
            this.emailService = emailService;
            this.userRepository = userRepository;
        }

        [HttpPost]
        [ODataRoute("Users")]
        [ActionName("PostUsers")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditUsers)]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.EditRoles)]
        [EnableSecureQuery]
        [OpenApiOperation("AddUser")]
        [OpenApiTags("Users")]
        [ConsumesJson]
        [OpenApiRequestExample(typeof(CreateUserRequest), typeof(Examples.CreateUserRequestExamples))]
        [OpenApiResponseExample(StatusCodes.Status201Created, typeof(Examples.CreateUserResponseExample))]
        [RequiresValidModelState]
        [ProducesODataStatus201CreatedResponse(typeof(Common.Models.User))]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestValidationProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override async Task<IActionResult> HandleAsync([FromBody] CreateUserRequest request)
        {
            // The validator is built per request because one constructor argument,
            // CreateStorageServerGroupForUser, comes from the request itself.
            var validator = new CreateUserRequestValidator(this.userRepository, this.storageServerRepository, request.CreateStorageServerGroupForUser, false);
            var result = validator.Validate(request);
            if (result.IsValid == false)
            {
                // Failures are copied into ModelState with no prefix, so ValidationProblem
                // produces the standard 400 body and nothing below runs.
                result.AddToModelState(this.ModelState, null);
                return this.ValidationProblem(this.ModelState);
            }

            var initiatorName = this.userProvider.GetName();

            // Group ids need the EditGroups role as well. Without it, one error covers the whole
            // list and the per-id checks are skipped. An empty list skips the block entirely.
            if (request.GroupIds != null && request.GroupIds.Any())
            {
                if (this.User.IsInRole(ManagementServer.Common.PermissionConstants.EditGroups) == false)
                {
                    this.ModelState.AddModelError("GroupIds", "Permission hasn't been granted to edit groups.");
                }
                else
                {
                    foreach (var groupId in request.GroupIds)
                    {
                        this.ValidateGroupPermission(groupId);
                    }
                }
            }

            // Stays null unless storage server group ids were given and the caller may edit them;
            // it is read again when the link rows are written.
            storage_server storageServer = null;

            if (request.StorageServerGroupIds != null && request.StorageServerGroupIds.Any())
            {
                if (this.User.IsInRole(ManagementServer.Common.PermissionConstants.EditStorageServerGroups) == false)
                {
                    this.ModelState.AddModelError("StorageServerGroupIds", "Permission hasn't been granted to edit storage server groups.");
                }
                else
                {
                    // A single storage server is fetched, and every requested storage server group
                    // id is checked against it.
                    storageServer = this.storageServerRepository.GetStorageServer();
                    if (storageServer == null)
                    {
                        this.ModelState.AddModelError("StorageServerGroupIds", "Storage server wasn't found.");
                    }
                    else
                    {
                        // One client is built for the found server and reused for every group id.
                        var bsClient = new BackupServerClient(storageServer.Url, storageServer.ApiKey);

                        foreach (var groupId in request.StorageServerGroupIds)
                        {
                            // The remote lookup runs only when the local accessibility check
                            // passed, so each id adds at most one error. For example, ids {4, 9},
                            // where 4 is not accessible and 9 is missing on the server, yield two
                            // errors, one per id.
                            if (this.ValidateStorageServerGroupPermission(storageServer.StorageServerId, groupId))
                            {
                                Group bsGroup = bsClient.GetGroup(groupId);
                                if (bsGroup == null)
                                {
                                    this.ModelState.AddModelError("StorageServerGroupIds", $"Storage server group with id '{groupId}' wasn't found on the storage server.");
                                }
                            }
                        }
                    }
                }
            }

            // Amazon S3 compatible server ids need the EditStorageServers role; without it one
            // error covers the list, otherwise each id is checked on its own.
            if (request.AmazonS3CompatibleStorageServerIds != null && request.AmazonS3CompatibleStorageServerIds.Any())
            {
                if (this.User.IsInRole(ManagementServer.Common.PermissionConstants.EditStorageServers) == false)
                {
                    this.ModelState.AddModelError("AmazonS3CompatibleStorageServerIds", "Permission hasn't been granted to edit storage servers.");
                }
                else
                {
                    foreach (var amazonS3CompatibleStorageServerId in request.AmazonS3CompatibleStorageServerIds)
                    {
                        this.ValidateAmazonS3CompatibleStorageServerPermission(amazonS3CompatibleStorageServerId);
                    }
                }
            }

            // Single exit for every permission and lookup error gathered above; nothing has been
            // written at this point.
            if (this.ModelState.IsValid == false)
            {
                return this.ValidationProblem(this.ModelState);
            }

            // The storage server group is created only after every check has passed, and the same
            // request object is attached to the new user below.
            if (request.CreateStorageServerGroupForUser)
            {
                this.storageServerGroupRepository.CreateGroup(request.StorageServerGroup);
            }

            // Null Description and Comments become empty strings, the account starts enabled, and
            // AlertRangeDays is fixed at 30. The password is hashed with no user instance passed
            // to the hasher.
            var user = new ApplicationUser
            {
                UserName = request.UserName,
                Email = request.EmailAddress,
                PasswordHash = this.passwordHasher.HashPassword(null, request.Password),
                Description = request.Description ?? string.Empty,
                RoleId = request.RoleId,
                Enabled = true,
                Comments = request.Comments ?? string.Empty,
                RequireSetPasswordOnFirstLogin = request.RequireSetPasswordOnNextLogin,
                AlertRangeDays = 30,
                StorageServerGroup = request.StorageServerGroup
            };

            // CancellationToken.None means a client disconnect cannot stop the creation once it
            // has started.
            var createResult = await this.applicationUserStore.CreateAsync(user, System.Threading.CancellationToken.None);
            if (createResult.Succeeded == false)
            {
                // Each Identity error is keyed by its Code, or by an empty key when the code is
                // null, and returned as a 400 like the validation failures.
                foreach (var identityError in createResult.Errors)
                {
                    this.ModelState.AddModelError(identityError.Code ?? string.Empty, identityError.Description);
                }

                return this.ValidationProblem(this.ModelState);
            }

            // Reads the stored user back by user name together with its role; Single throws if no
            // row or more than one row matches.
            var userEntity = this.database.users.Include(x => x.role).Single(x => x.UserName == request.UserName);

            if (request.GroupIds != null) // Can be an empty collection
            {
                // Only ids present in the groups table are added. For example, GroupIds {1, 2, 99}
                // with no group 99 adds two groups.
                userEntity.groups
                     .AddRange(this.database.groups
                        .Where(x => request.GroupIds.Contains(x.GroupId))
                        .Distinct());
            }

            // storageServer is non-null whenever this list is non-empty, because a null server
            // added a model error and returned above. For an empty list the loop body never runs.
            if (request.StorageServerGroupIds != null)
            {
                // Distinct stops duplicate ids such as {3, 3} from producing two identical link
                // rows.
                foreach (var groupId in request.StorageServerGroupIds.Distinct())
                {
                    userEntity.StorageServerGroups.Add(new user_storage_server_groups()
                    {
                        StorageServerId = storageServer.StorageServerId,
                        GroupId = groupId
                    });
                }
            }

            // As with groups, ids with no matching row in the servers table are simply not added.
            if (request.AmazonS3CompatibleStorageServerIds != null) // Can be an empty collection
            {
                userEntity.AmazonS3CompatibleStorageServers
                    .AddRange(this.database.amazon_s3_compatible_storage_servers
                        .Where(x => request.AmazonS3CompatibleStorageServerIds.Contains(x.AmazonS3CompatibleStorageServerId))
                        .Distinct());
            }

            // One save writes the group, storage server group and Amazon S3 server links together.
            await this.database.SaveChangesAsync();

            if (request.SendRegistrationEmail)
            {
                // The reset token API takes an ApplicationUser, so the user is looked up through
                // the manager rather than reusing the database entity. The token then goes to the
                // email service with the URL helper and request scheme.
                var user2 = await this.applicationUserManager.FindByNameAsync(userEntity.UserName);
                var code = await this.applicationUserManager.GeneratePasswordResetTokenAsync(user2);
                this.emailService.SendUserRegistrationEmail(this.Url, this.Request.Scheme, userEntity, code);
            }

            // Maps the database entity, with the links just saved, to the API model returned as
            // 201 Created.
            var map = this.mapper.Map<user, Common.Models.User>(userEntity);
            return this.Created(map);
        }

        /// <summary>
        /// Records an error under GroupIds when the group is missing or not accessible; the caller
        /// checks ModelState later.
        /// </summary>
        private void ValidateGroupPermission(long groupId)
        {
            if (this.userService.IsGroupAccessible(groupId) == false)
            {
                this.ModelState.AddModelError("GroupIds", $"Group with id '{groupId}' wasn't found or permission hasn't been granted for the group.");
            }
        }

        /// <summary>
        /// Returns whether the check passed, so the caller can skip the remote lookup on failure;
        /// the error itself is recorded here.
        /// </summary>
        private bool ValidateStorageServerGroupPermission(long storageServerId, long groupId)
        {
            if (this.userService.IsStorageServerGroupAccessible(storageServerId, groupId) == false)
            {
                this.ModelState.AddModelError("StorageServerGroupIds", $"Storage server group with id '{groupId}' wasn't found or permission hasn't been granted for the storage server group.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Records an error under AmazonS3CompatibleStorageServerIds for a missing or inaccessible
        /// server, without stopping the loop.
        /// </summary>
        private void ValidateAmazonS3CompatibleStorageServerPermission(long amazonS3CompatibleStorageServerId)
        {
            if (this.userService.IsAmazonS3CompatilbeStorageServerAccessible(amazonS3CompatibleStorageServerId) == false)
            {
                this.ModelState.AddModelError("AmazonS3CompatibleStorageServerIds", $"Amazon S3 compatible storage server with id '{amazonS3CompatibleStorageServerId}' wasn't found or permission hasn't been granted for the Amazon S3 compatible storage server.");
            }
        }
    }
}
