/*
 * Handles the web pages and form posts for managing user accounts: listing, a multi-step create
 * wizard, details, editing and deletion. Each action works on two stores. The database context
 * holds users, their groups and their storage server group links, and a client for the configured
 * backup server holds the storage server groups themselves. New accounts are written through the
 * ASP.NET Core Identity user store first and then reloaded from the database context to attach
 * groups, so that order must hold. Every change to a user's group or storage server group
 * membership is first checked against what the signed-in user may access, and a refused item
 * returns the form with a model error.
 */
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.BackupServer;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Database.Model;
using ManagementServer.EFProviders.Security;
using ManagementServer.Service.BLL.Extensions;
using ManagementServer.Service.BLL.Mapping.Injections;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Users;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.ExceptionHandling;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Filters;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Web;
using LinqHelper;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Omu.ValueInjecter;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Web.Common.Validation;

namespace ManagementServer.Web.Controllers
{
    /// <summary>
    /// PerSessionAuthorize applies to the whole controller. Each action also names the role it
    /// needs, ViewUsers or EditUsers, through AuthorizeRedirect.
    /// </summary>
    [PerSessionAuthorize]
    public class UsersController : BaseController
    {
        #region Private Fields

        /// <summary>
        /// Maps database user entities onto the details, edit and delete view models.
        /// </summary>
        private readonly IMapper mapper;
        /// <summary>
        /// Entity Framework context used for users, groups, roles, storage servers and user to
        /// storage server group links. Edits made through it stay pending until SaveChanges is
        /// called.
        /// </summary>
        private readonly ManagementServerDatabase db;
        private readonly IUserProvider userProvider;
        /// <summary>
        /// Finds Identity users by name and issues the password reset token sent in the
        /// registration email.
        /// </summary>
        private readonly UserManager<ApplicationUser> applicationUserManager;
        /// <summary>
        /// Decides whether the current user may grant or remove a given group or storage server
        /// group; every membership change below is gated by it.
        /// </summary>
        private readonly UserService userService;
        private readonly StorageServerRepository storageServerRepository;
        private readonly StorageServerGroupRepository storageServerGroupRepository;
        private readonly EmailService emailService;
        /// <summary>
        /// Creates the Identity record for a new user; the matching database row is looked up by
        /// user name right after.
        /// </summary>
        private readonly IUserStore<ApplicationUser> applicationUserStore;
        /// <summary>
        /// Turns any exception caught in a post action into model errors so the same view can show
        /// it.
        /// </summary>
        private readonly ExceptionToModelErrorHandler exceptionToModelErrorHandler;
        /// <summary>
        /// Hashes plain passwords, on create and on edit, before they are stored.
        /// </summary>
        private readonly IPasswordHasher<ApplicationUser> passwordHasher;

        #endregion Private Fields

        #region Public Constructors

        public UsersController(
            IMapper mapper,
            ManagementServerDatabase db,
            IUserProvider userProvider,
            UserManager<ApplicationUser> applicationUserManager,
            UserService userService,
            StorageServerRepository storageServerRepository,
            StorageServerGroupRepository storageServerGroupRepository,
            EmailService emailService,
            IUserStore<ApplicationUser> applicationUserStore,
            ExceptionToModelErrorHandler exceptionToModelErrorHandler,
            IPasswordHasher<ApplicationUser> passwordHasher
            )
        {
            this.mapper = mapper;
            this.db = db;
            this.userProvider = userProvider;
            this.applicationUserManager = applicationUserManager;
            this.userService = userService;
            this.storageServerRepository = storageServerRepository;
            this.storageServerGroupRepository = storageServerGroupRepository;
            this.emailService = emailService;
            this.applicationUserStore = applicationUserStore;
            this.exceptionToModelErrorHandler = exceptionToModelErrorHandler;
            this.passwordHasher = passwordHasher;
        }

        #endregion Public Constructors

        #region Public Methods

        // GET: Users
        [AuthorizeRedirect(Roles = "ViewUsers")]
        public ActionResult Index(bool userUpdated = false)
        {
            // The view model starts empty; the list itself is not loaded here.
            var viewModel = new UsersViewModel();

            // After a successful edit the redirect adds userUpdated=true, so the page can show a
            // notice.
            if (userUpdated)
            {
                viewModel.NotifyUserUpdated = true;

                // Rebuilds the current address without the flag so the view can use a clean URL,
                // e.g. /Users?page=2&userUpdated=True becomes /Users?page=2 and a reload would not
                // show the notice again.
                var builder = new UriBuilder(this.HttpContext.Request.GetDisplayUrl());
                var query = HttpUtility.ParseQueryString(builder.Query);
                query.Remove("userUpdated");
                builder.Query = query.ToString();

                viewModel.NewUrl = builder.ToString();
            }
            
            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditUsers")]
        public ActionResult Create()
        {
            // Defaults for a new account: enabled, approved, must set a password at first login,
            // and a registration email is sent.
            var viewModel = new CreateUserViewModel
            {
                Enabled = true,
                IsApproved = true,
                UserMustSetOrChangePasswordAtNextLogin = true,
                SendRegistrationEmail = true
            };

            // Passing true also copies the storage server's default group settings; the post
            // action omits it so the user's own choices survive.
            PopulateCreateUserViewModel(viewModel, true);
            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditUsers")]
        public JsonResult IsUsernameUnique(string username)
        {
            // Blocks on the async lookup. Returns JSON true when no user has that name, so the
            // name is free, and false when it is taken.
            var user = this.applicationUserManager.FindByNameAsync(username).Result;

            if (user == null)
            {
                return Json(true);
            }
            else
            {
                return Json(false);
            }
        }

        [AuthorizeRedirect(Roles = "EditUsers")]
        public JsonResult IsStorageServerGroupUnique(string newStorageServerGroup)
        {
            // Asks the backup server whether a group with the proposed name already exists; true
            // means the name is free.
            var storageServer = this.storageServerRepository.GetStorageServer();
            var backupServerClient = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);
            var existingStorageServerGroup = backupServerClient.GetGroup(newStorageServerGroup);

            if (existingStorageServerGroup == null)
            {
                return Json(true);
            }
            else
            {
                return Json(false);
            }
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditUsers")]
        [ValidateAntiForgeryToken]
        public ActionResult Create(CreateUserViewModel viewModel, string backButton, string nextButton, string saveButton)
        {
            try
            {
                // Dropping the posted step index from ModelState lets the view render the index
                // changed below instead of the value that was posted.
                this.ModelState.Remove("CurrentStepIndex");
                // The role list and storage server data are not posted back, so they are rebuilt
                // on every post before any view is returned.
                PopulateCreateUserViewModel(viewModel);

                // Exactly one wizard button is expected to be non-empty. Back only steps down and
                // falls through to redisplay the form without validation.
                if (!string.IsNullOrEmpty(backButton))
                {
                    viewModel.CurrentStepIndex--;
                }
                else if (!string.IsNullOrEmpty(nextButton))
                {
                    // Moves on only when the step being left passes the step check; a failing step
                    // falls through and redisplays the current step with its errors.
                    if (this.IsValidateStep(viewModel, viewModel.CurrentStepIndex + 1))
                    {
                        // We need to work-around ModelState not being cleared as MVC only clears it when binding
                        this.ModelState.Clear();
                        // Revalidates against the whole model so the errors shown on the next step
                        // match the current values.
                        this.TryValidateModel(viewModel);

                        viewModel.CurrentStepIndex++;
                        return View(viewModel);
                    }
                }
                else if (!string.IsNullOrEmpty(saveButton))
                {
                    // Save runs only when the full model is valid; otherwise the form is shown
                    // again with its errors.
                    if (ModelState.IsValid)
                    {
                        #region Create User

                        // The Identity user carries the name, email, hashed password, role and
                        // enabled flag. The password question is stored as the password hint.
                        var applicationUser = new ApplicationUser
                        {
                            UserName = viewModel.UserName,
                            Email = viewModel.EmailAddress,
                            PasswordHash = passwordHasher.HashPassword(null, viewModel.UserPassword),
                            Description = viewModel.Description,
                            PasswordHint = viewModel.PasswordQuestion,
                            RoleId = viewModel.RoleId,
                            Enabled = viewModel.Enabled
                        };

                        // Access to every requested group is checked before the Identity record
                        // exists, so a refusal leaves no partly created user behind.
                        foreach (var groupId in viewModel.GroupIds)
                        {
                            if (this.userService.IsGroupAccessible(groupId) == false)
                            {
                                var group = this.db.groups.Single(x => x.GroupId == groupId);
                                ModelState.AddModelError(string.Empty, "You are not authorized to add the group '" + group.GroupName + "' to the new user.");
                                return View(viewModel);
                            }
                        }

                        // Storage server group access is checked up front in the same way and uses
                        // the configured storage server's id.
                        foreach (var storageServerGroupId in viewModel.StorageServerGroupIds)
                        {
                            var storageServer = this.storageServerRepository.GetStorageServer();
                            if (this.userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, storageServerGroupId) == false)
                            {
                                var storageServerGroup = this.storageServerGroupRepository.GetGroup(storageServerGroupId);
                                ModelState.AddModelError(string.Empty, "You are not authorized to add the storage server group '" + storageServerGroup.Name + "' to the new user.");
                                return View(viewModel);
                            }
                        }

                        // Writes the Identity record synchronously; an empty CancellationToken
                        // means the call is never cancelled.
                        var createResult = this.applicationUserStore.CreateAsync(applicationUser, new CancellationToken()).Result;

                        // On failure the Identity errors go back as a 400 validation problem
                        // response, not as the wizard view.
                        if (createResult.Succeeded == false)
                        {
                            foreach (var error in createResult.Errors)
                            {
                                ModelState.AddModelError(string.Empty, error.Description);
                            }

                            return BadRequest(new ValidationProblemDetails(ModelState));
                        }

                        #endregion Create User

                        // Loads the database row that the store just created, matched by user
                        // name, so groups and storage settings can be attached. Single throws if
                        // the row is missing, and the catch below reports that.
                        var user = this.db.users.Single(x => x.UserName == viewModel.UserName);

                        // The access check is repeated while attaching each group; the links are
                        // only saved by SaveChanges further down.
                        foreach (var groupId in viewModel.GroupIds)
                        {
                            var group = this.db.groups.Single(x => x.GroupId == groupId);

                            if (this.userService.IsGroupAccessible(groupId) == false)
                            {
                                ModelState.AddModelError(string.Empty, "You are not authorized to add the group '" + group.GroupName + "' to the new user.");
                                return View(viewModel);
                            }

                            user.groups.Add(group);
                        }

                        // Create Storage Server Group
                        if (viewModel.CreateStorageServerGroupForUser)
                        {
                            this.storageServerGroupRepository.CreateGroup(viewModel.NewStorageServerGroup);
                            user.StorageServerGroup = viewModel.NewStorageServerGroup;
                        }
                        else if (string.IsNullOrEmpty(viewModel.StorageServerGroup) == false)
                        {
                            user.StorageServerGroup = viewModel.StorageServerGroup;
                        }

                        // Only ever turns the first-login password requirement on; an unchecked
                        // box leaves the stored value as it is.
                        if (viewModel.UserMustSetOrChangePasswordAtNextLogin)
                        {
                            user.RequireSetPasswordOnFirstLogin = true;
                        }

                        // Each selected storage server group becomes a link row that pairs the
                        // storage server id with the group id.
                        foreach (var storageServerGroupId in viewModel.StorageServerGroupIds)
                        {
                            var storageServer = this.storageServerRepository.GetStorageServer();
                            var storageServerGroup = this.storageServerGroupRepository.GetGroup(storageServerGroupId);

                            if (this.userService.IsStorageServerGroupAccessible(storageServer.StorageServerId, storageServerGroupId) == false)
                            {
                                ModelState.AddModelError(string.Empty, "You are not authorized to add the storage server group '" + storageServerGroup.Name + "' to the new user.");
                                return View(viewModel);
                            }

                            user.StorageServerGroups.Add(new user_storage_server_groups { StorageServerId = storageServer.StorageServerId, GroupId = storageServerGroupId });
                        }

                        // One save writes the group links, the storage server group name, the
                        // first-login flag and the storage server group links together.
                        this.db.SaveChanges();

                        #region Registration Email Confirmation

                        if (viewModel.SendRegistrationEmail)
                        {
                            // We need the application user
                            applicationUser = this.applicationUserManager.FindByNameAsync(applicationUser.UserName).Result;
                            // The password reset token lets the emailed link take the new user to
                            // set a password; the URL helper and request scheme are passed so the
                            // email service can build an absolute link.
                            var code = this.applicationUserManager.GeneratePasswordResetTokenAsync(applicationUser).Result;
                            this.emailService.SendUserRegistrationEmail(
                                this.Url,
                                this.Request.Scheme,
                                user,
                                code);
                        }

                        #endregion Registration Email Confirmation

                        // Success redirects to the list; every failure path instead falls through
                        // to the view below.
                        return RedirectToActionWithQueryString("Index");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the store, the backup server or the database, becomes a
                // model error and the wizard redisplays.
                this.exceptionToModelErrorHandler.Handle(ex, ModelState);
            }

            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "ViewUsers")]
        public ActionResult Details(long id)
        {
            // Find looks the user up by primary key; an unknown id gives 404.
            var user = this.db.users.Find(id);
            if (user == null)
            {
                return this.NotFound();
            }

            // UpdateNavigationBreadCrumb is called in the same place by Details, Edit and Delete,
            // each time with the loaded user.
            UpdateNavigationBreadCrumb(user);

            var viewModel = this.mapper.Map<user, UserDetailsViewModel>(user);
            // Adds whether a storage server is configured and fills in its default group when the
            // user has none.
            this.PopulateUserDetailsViewModel(viewModel);

            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditUsers")]
        public ActionResult Edit(long? id)
        {
            // A missing id gives 400, while an unknown id gives 404.
            if (id == null)
            {
                return this.BadRequest();
            }

            // Groups and storage server group links are loaded eagerly so the mapper can fill the
            // selected ids in the form.
            var user = this.db.users.Include(x => x.groups).Include(x => x.StorageServerGroups).SingleOrDefault(x => x.UserId == id);
            if (user == null)
            {
                return this.NotFound();
            }

            UpdateNavigationBreadCrumb(user);

            var viewModel = this.mapper.Map<user, EditUserViewModel>(user);
            // The stored password value is blanked so it never reaches the form; a blank field on
            // post means the password stays the same.
            viewModel.UserPassword = string.Empty;
            // Fills the role list and the storage server fields the edit form needs.
            this.PopulateBaseUserViewModel(viewModel);

            return View(viewModel);
        }

        [HttpPost]
        [AuthorizeRedirect(Roles = "EditUsers")]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(long? id, EditUserViewModel viewModel)
        {
            try
            {
                // Redisplaying always needs the role list, which is not posted, so it is rebuilt
                // here with the posted role selected.
                if (id == null)
                {
                    return this.BadRequest();
                }

                // Work-around
                viewModel.Roles = new SelectList(this.db.roles.OrderBy(x => x.RoleName), "RoleId", "RoleName", viewModel.RoleId);

                // Work around that password_hash is non-nullable and if the user doesn't supply a new password
                // then the username and password validation will fail.
                if (string.IsNullOrEmpty(viewModel.UserPassword))
                {
                    // With no new password, both password fields are taken out of validation so a
                    // blank password does not make the model invalid.
                    ModelState.Remove("UserPassword");
                    ModelState.Remove("ConfirmPassword");


                }
                else
                {
                    // A new password is hashed in place, so the value copied into the user below
                    // is already hashed.
                    viewModel.UserPassword = passwordHasher.HashPassword(null, viewModel.UserPassword);
                }


                if (ModelState.IsValid)
                {
                    // The user is reloaded with groups and storage server group links because both
                    // collections are changed below.
                    var user = this.db.users.Include(x => x.groups).Include(x => x.StorageServerGroups).SingleOrDefault(x => x.UserId == id);

                    if (user == null)
                    {
                        return this.NotFound();
                    }

                    // Builds the member names passed to StrictTypeLoopInjection. The list covers
                    // the key, approval, API key, password recovery fields, timestamps, failure
                    // counter and the storage server group links, which are handled separately
                    // further down.
                    var properties = new List<String>();
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.UserId));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.IsApproved));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.ApiKey));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.PasswordAnswer));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.PasswordQuestion));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.CreationDate));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.LastActivityDate));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.LastLoginDate));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.LastPasswordChangedDate));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.LastLockedOutDate));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.FailedPasswordAttemptCount));
                    properties.Add(StaticReflection.GetMemberName<user>(p => p.LastModified));

                    properties.Add(StaticReflection.GetMemberName<user>(p => p.StorageServerGroups));

                    // UserPassword joins the list only when the field was left blank, which goes
                    // with the blank-password branch above.
                    if (string.IsNullOrEmpty(viewModel.UserPassword))
                    {
                        properties.Add(StaticReflection.GetMemberName<user>(p => p.UserPassword));
                    }

                    user.InjectFrom(new StrictTypeLoopInjection(properties.ToArray()), viewModel);

                    // LastModified is set after the copy, so it always reflects this edit in UTC.
                    user.LastModified = DateTime.UtcNow;

                    #region Update User Groups

                    // Finds the groups the user is in now but that are missing from the form.
                    // Example: the user is in groups 1, 2 and 3 and the form sends 2 and 4, so 1
                    // and 3 are removed and 4 is added next.
                    var groupIdsToRemove = this.db.groups.Where(x => x.users.Any(y => y.UserId == id)).Select(x => x.GroupId).Except(viewModel.GroupIds);

                    foreach (var group in this.db.groups.Where(x => groupIdsToRemove.Contains(x.GroupId)))
                    {
                        // Removal is also gated by access; one refused group stops the whole edit
                        // before anything is saved.
                        if (this.userService.IsGroupAccessible(group.GroupId) == false)
                        {
                            ModelState.AddModelError(string.Empty, "You are not authorized to remove the group '" + group.GroupName + "' from the user.");
                            return View(viewModel);
                        }

                        user.groups.Remove(group);
                    }

                    // Add any from the current person editing the user
                    foreach (var group in this.db.groups.Where(x => viewModel.GroupIds.Contains(x.GroupId)))
                    {
                        // Only add users who aren't already part of the group
                        if (group.users.All(x => x.UserId != id))
                        {
                            // Only groups the user is not yet in are checked and added; groups
                            // they already belong to are left alone.
                            if (this.userService.IsGroupAccessible(group.GroupId) == false)
                            {
                                ModelState.AddModelError(string.Empty, "You are not authorized to add the group '" + group.GroupName + "' to the user.");
                                return View(viewModel);
                            }

                            user.groups.Add(group);
                        }
                    }

                    #endregion Update User Groups

                    #region Update User Storage Server Groups

                    // Storage server group membership is only synced when a storage server is
                    // configured; otherwise existing links stay untouched.
                    var storageServerExists = this.storageServerRepository.GetStorageServer();
                    if (storageServerExists != null)
                    {
                        var backupServerClient = new BackupServerClient.BackupServerClient(storageServerExists.Url, storageServerExists.ApiKey);

                        // Same difference as for groups, worked out on the link rows for this
                        // user.
                        var storageServerGroupIdsToRemove = this.db.user_storage_server_groups.Where(x => x.UserId == id).Select(x => x.GroupId).Except(viewModel.StorageServerGroupIds);
                        foreach (var storageServerGroup in this.db.user_storage_server_groups.Where(x => x.UserId == id && storageServerGroupIdsToRemove.Contains(x.GroupId)))
                        {
                            if (this.userService.IsStorageServerGroupAccessible(storageServerExists.StorageServerId, storageServerGroup.GroupId) == false)
                            {
                                // On refusal the group's name is fetched from the backup server
                                // for the error message.
                                var group = backupServerClient.GetGroup(storageServerGroup.GroupId);
                                ModelState.AddModelError(string.Empty, "You are not authorized to remove the storage server group '" + group.Name + "' from the user.");
                                return View(viewModel);
                            }

                            user.StorageServerGroups.Remove(storageServerGroup);
                        }

                        // WhereIn is given a list of anonymous objects with a GroupId, so the
                        // backup server's groups are narrowed to the ids the form sent.
                        var storageServerGroupIdsViewModel = viewModel.StorageServerGroupIds.Select(x => new { GroupId = x });

                        // Add any from the current person editing the user
                        foreach (var storageServerGroup in backupServerClient.Groups.WhereIn(storageServerGroupIdsViewModel.ToList()))
                        {
                            // Only add users who aren't already part of the group
                            if (user.StorageServerGroups.Any(x => x.GroupId == storageServerGroup.GroupId) == false)
                            {
                                if (this.userService.IsStorageServerGroupAccessible(storageServerExists.StorageServerId, storageServerGroup.GroupId) == false)
                                {
                                    ModelState.AddModelError(string.Empty, "You are not authorized to add the storage server group '" + storageServerGroup.Name + "' to the user.");
                                    return View(viewModel);
                                }

                                user.StorageServerGroups.Add(new user_storage_server_groups { StorageServerId = storageServerExists.StorageServerId, GroupId = storageServerGroup.GroupId });
                            }
                        }
                    }

                    #endregion Update User Storage Server Groups

                    // Copied properties and membership changes are saved together, and the list
                    // then shows the updated notice.
                    this.db.SaveChanges();
                    return RedirectToActionWithQueryString("Index", new { userUpdated = true });
                }
            }
            catch (Exception ex)
            {
                this.exceptionToModelErrorHandler.Handle(ex, ModelState);
            }

            return View(viewModel);
        }

        [AuthorizeRedirect(Roles = "EditUsers")]
        public ActionResult Delete(long? id)
        {
            // The GET shows a confirmation page; the actual delete happens in DeleteConfirmed.
            if (id == null)
            {
                return this.BadRequest();
            }

            var user = this.db.users.Find(id);
            if (user == null)
            {
                return this.NotFound();
            }

            UpdateNavigationBreadCrumb(user);

            var viewModel = this.mapper.Map<user, DeleteUserViewModel>(user);
            // Adds whether a storage server exists and the group to show when the user has none.
            this.PopulateDeleteUserViewModel(viewModel);

            return View(viewModel);
        }

        /// <summary>
        /// ActionName maps this method to a POST to Delete, since a second Delete method could not
        /// have the same signature.
        /// </summary>
        [HttpPost, ActionName("Delete")]
        [AuthorizeRedirect(Roles = "EditUsers")]
        [ValidateAntiForgeryToken]
        public ActionResult DeleteConfirmed(DeleteUserViewModel viewModel)
        {
            // Declared outside the try so the failure path below can map it back into a view
            // model.
            user user = null;
            // The checkbox value is saved first because the view model is replaced by a fresh
            // mapping when an error occurs.
            var deleteStorageServerGroup = viewModel.DeleteStorageServerGroup;

            try
            {
                user = this.db.users.Find(viewModel.UserId);
                if (user == null)
                {
                    return this.NotFound();
                }

                if (ModelState.IsValid)
                {
                    // The user's storage server group is removed from the backup server only when
                    // asked for, only when a storage server is configured, and only when the group
                    // exists there.
                    if (deleteStorageServerGroup)
                    {
                        var storageServerExists = this.storageServerRepository.GetStorageServer();
                        if (storageServerExists != null)
                        {
                            var backupServerClient = new BackupServerClient.BackupServerClient(storageServerExists.Url, storageServerExists.ApiKey);
                            var storageServerGroup = backupServerClient.GetGroup(user.StorageServerGroup);
                            if (storageServerGroup != null)
                            {
                                // The remote group is deleted before the database user. If the
                                // backup server call throws, the user is not removed and the error
                                // is shown.
                                backupServerClient.DeleteObject(storageServerGroup);
                                backupServerClient.SaveChanges();
                            }
                        }
                    }

                    // Removing the user and saving completes the delete; the list page follows.
                    this.db.users.Remove(user);
                    this.db.SaveChanges();
                    return RedirectToActionWithQueryString("Index");
                }
            }
            catch (Exception ex)
            {
                this.exceptionToModelErrorHandler.Handle(ex, ModelState);
            }

            // The form is rebuilt from the stored user and the checkbox choice is restored, so the
            // confirmation page shows again with the error.
            viewModel = this.mapper.Map<user, DeleteUserViewModel>(user);
            this.PopulateDeleteUserViewModel(viewModel);
            viewModel.DeleteStorageServerGroup = deleteStorageServerGroup;

            return View(viewModel);
        }

        #endregion Public Methods

        #region Private Methods

        private void PopulateUserDetailsViewModel(UserDetailsViewModel viewModel)
        {
            // SingleOrDefault expects zero or one storage server row: none gives null, and more
            // than one throws.
            var storageServerExists = this.db.storage_servers.SingleOrDefault();
            viewModel.StorageServerExists = storageServerExists != null;

            if (viewModel.StorageServerExists == true)
            {
                // A user with no storage server group of their own is shown the storage server's
                // default group.
                if (string.IsNullOrEmpty(viewModel.StorageServerGroup))
                {
                    viewModel.StorageServerGroup = storageServerExists.Group;
                }
            }
        }

        private void PopulateDeleteUserViewModel(DeleteUserViewModel viewModel)
        {
            // Same logic as for the details page, applied to the delete view model.
            var storageServerExists = this.db.storage_servers.SingleOrDefault();
            viewModel.StorageServerExists = storageServerExists != null;

            if (viewModel.StorageServerExists == true)
            {
                if (string.IsNullOrEmpty(viewModel.StorageServerGroup))
                {
                    viewModel.StorageServerGroup = storageServerExists.Group;
                }
            }
        }

        /// <summary>
        /// Fills the role list and the storage server fields shared by the create and edit forms.
        /// It returns the configured storage server, or null when none exists, so callers can apply
        /// further defaults.
        /// </summary>
        private storage_server PopulateBaseUserViewModel(BaseUserViewModel viewModel)
        {
            // Roles are sorted by name; unlike the edit post, no role is preselected here.
            viewModel.Roles = new SelectList(this.db.roles.OrderBy(x => x.RoleName), "RoleId", "RoleName");
            var storageServerExists = this.db.storage_servers.SingleOrDefault();
            viewModel.StorageServerExists = storageServerExists != null;

            if (viewModel.StorageServerExists == false)
            {
                return null;
            }

            // PopulatePropertiesFromStorageServer copies the storage server's settings into the
            // view model before the default group is applied.
            viewModel.PopulatePropertiesFromStorageServer(storageServerExists);

            // The storage server's default group fills in only when the model has no group yet,
            // which keeps a value the user posted.
            if (string.IsNullOrEmpty(viewModel.StorageServerGroup))
            {
                viewModel.StorageServerGroup = storageServerExists.Group;
            }

            return storageServerExists;
        }

        private void PopulateCreateUserViewModel(CreateUserViewModel viewModel, bool setDefaults = false)
        {
            var storageServerExists = this.PopulateBaseUserViewModel(viewModel);

            // Defaults are applied only on the first GET. They set whether a new group is created
            // for each user and overwrite the group with the storage server's default, even if one
            // is already set.
            if (setDefaults == true && storageServerExists != null)
            {
                viewModel.CreateStorageServerGroupForUser = storageServerExists.CreateStorageServerGroupForEachUser;
                viewModel.StorageServerGroup = storageServerExists.Group;
            }
        }

        #endregion Private Methods
    }
}
