/*
 * Blazor page logic for creating a user. On initialization it reads the signed-in user's
 * permissions and then loads, through one API client, the roles and, when allowed, storage server
 * data; it writes the default role and the ObnoLor group defaults into the bound model. Completion
 * and loading flags set by those continuations gate the add action and the storage tabs. Typing a
 * user name copies it into the new storage server group name until that field is edited directly.
 * Submitting validates the edit context, maps the model to a CreateUserRequest, posts it and
 * navigates to the Users page with a success flag.
 */
using AutoMapper;
using Blazored.FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models.Roles;
using ManagementServer.Web.Common.Models.Users;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

using CreateUserViewModel = ManagementServer.Web.Razor.Models.Users.CreateUserViewModel;
namespace ManagementServer.Web.Razor.Pages.Users
{
    [Authorize(Policy = "CanEditUsers")]
    [Authorize(Policy = "CanEditRoles")]
    public partial class CreateUser
    {
        /// <summary>
        /// Single form model shared by editContext, the load continuations, the change handlers and
        /// the mapping on submit; Comments starts non-null rather than null.
        /// </summary>
        private readonly CreateUserViewModel model = new CreateUserViewModel
        {
            Comments = string.Empty
        };
        private int activeTabIndex;
        private bool canViewSettings;
        private bool canViewRoles;
        private bool canViewGroups;
        private bool canEditGroups;
        private bool canViewStorageServerGroups;
        private bool canEditStorageServerGroups;
        private bool canViewStorageServers;
        private bool canEditStorageServers;
        private EditContext editContext;
        private IList<Role> roles = new List<Role>();
        private IList<Service.BLL.Models.StorageServerGroup> storageServerGroups = new List<Service.BLL.Models.StorageServerGroup>();
        /// <summary>
        /// Set only at the end of the roles continuation, so it stays false if the roles request
        /// fails.
        /// </summary>
        private bool getRolesTaskCompleted;
        private bool getStorageServersAndStorageServerGroupsTaskCompleted;
        private bool obnoLorStorageServerExists;
        private bool amazonS3CompatibleStorageServerExists;
        /// <summary>
        /// Both loading flags start true and are cleared either by their own query's continuation
        /// or immediately when storage servers cannot be viewed.
        /// </summary>
        private bool storageServerGroupsTabLoading = true;

        private bool storageServersTabLoading = true;

        private bool isSaving;
        /// <summary>
        /// Once set by a direct edit of the group field, nothing here resets it, so mirroring from
        /// the user name stops for the rest of the page's life.
        /// </summary>
        private bool newStorageServerGroupChanged;

        /// <summary>
        /// Both parts must be true. Without storage server view permission the second is set at
        /// once, so only the roles load gates adding.
        /// </summary>
        private bool CanAddUser
            => getRolesTaskCompleted
            && getStorageServersAndStorageServerGroupsTaskCompleted;

        /// <summary>
        /// Disabled without view permission or when no ObnoLor server exists.
        /// </summary>
        private bool StorageServerGroupsTabDisabled => (!canViewStorageServerGroups || !obnoLorStorageServerExists);

        /// <summary>
        /// For example, with view permission but a zero count of Amazon S3 compatible servers, the
        /// tab is disabled.
        /// </summary>
        private bool StorageServersTabDisabled => (!canViewStorageServers || !amazonS3CompatibleStorageServerExists);

        /// <summary>
        /// False whenever no ObnoLor server was found, even if both view permissions are held.
        /// </summary>
        private bool ValidateStorageServerGroup => canViewStorageServers && canViewStorageServerGroups && obnoLorStorageServerExists;

        [Inject]
        private NavigationManager NavigationManager { get; set; }
        [Inject]
        private IMapper Mapper { get; set; }
        [Inject]
        private UserRepository UserRepository { get; set; }
        [Inject]
        private IStorageServerRepository StorageServerRepository { get; set; }
        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }
        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }
        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }
        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }
        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Loads permissions and reference data. Exceptions go to the error handler, and the page
        /// is re-rendered whether loading succeeded or not.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                var authState = await AuthenticationState;
                var authenticatedUser = new AuthenticatedUser(authState.User);

                canViewSettings = authenticatedUser.CanViewSettings;

                canViewRoles = authenticatedUser.CanViewRoles;

                canViewGroups = authenticatedUser.CanViewGroups;

                canEditGroups = authenticatedUser.CanEditGroups;

                canViewStorageServerGroups = authenticatedUser.CanViewStorageServerGroups;

                canEditStorageServerGroups = authenticatedUser.CanEditStorageServerGroups;

                canViewStorageServers = authenticatedUser.CanViewStorageServers;

                canEditStorageServers = authenticatedUser.CanEditStorageServers;

                // Created before any request, so the continuations below write into the same model
                // instance this context validates.
                editContext = new EditContext(model);

                // The client is disposed at the end of this block. The nested ObnoLor requests run
                // inside getStorageServersTask's continuation, which the WhenAll below awaits, so
                // they finish before disposal.
                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // Only id, name and default flag are requested, ordered by name.
                    // SingleOrDefault throws if more than one role is marked default; with none,
                    // RoleId keeps its current value.
                    var getRolesTask = apiClient.GetRolesAsync(select: string.Join(',', new[] { nameof(Role.RoleId), nameof(Role.RoleName), nameof(Role.Default) }), orderby: nameof(Role.RoleName))
                        .Then(task =>
                        {
                            roles = task.Result.Value;

                            var defaultRole = roles.SingleOrDefault(x => x.Default);

                            if (defaultRole != null)
                            {
                                model.RoleId = defaultRole.RoleId;
                            }

                            getRolesTaskCompleted = true;
                        });

                    // The roles task is always in this list, so the WhenAll below awaits it in
                    // both branches.
                    var getStorageServersAndStorageServerGroupsTasks = new List<Task>
                    {
                        getRolesTask
                    };

                    if (canViewStorageServers)
                    {
                        // Only the id is selected, while the type test below still distinguishes
                        // ObnoLor servers.
                        var getStorageServersTask = apiClient.GetStorageServersAsync(select: string.Join(',', new[] { nameof(Common.Models.StorageServers.StorageServer.StorageServerId) }))
                               .Then(task =>
                               {
                                   obnoLorStorageServerExists = task.Result.Value.Any(x => x is Common.Models.StorageServers.ObnoLorStorageServer);

                                   storageServerGroupsTabLoading = false;

                                   if (obnoLorStorageServerExists)
                                   {
                                       var getObnoLorStorageServerTask = apiClient.GetObnoLorStorageServersAsync(select: string.Join(',', new[] { nameof(Common.Models.StorageServers.ObnoLorStorageServer.CreateStorageServerGroupForEachUser), nameof(Common.Models.StorageServers.ObnoLorStorageServer.Group) }))
                                          .Then(task2 =>
                                          {
                                              // Single throws unless exactly one ObnoLor server is
                                              // returned. An error here reaches the catch in
                                              // OnInitializedAsync.
                                              var item = task2.Result.Value.Single();

                                              model.CreateStorageServerGroupForUser = item.CreateStorageServerGroupForEachUser;

                                              model.StorageServerGroup = item.Group;
                                          });

                                       var getObnoLorStorageServerGroupsTasks = new List<Task> { getObnoLorStorageServerTask };

                                       if (canViewStorageServerGroups)
                                       {
                                           var getStorageServerGroupsTask = apiClient.GetStorageServerGroupsAsync(select: string.Join(',', new[] { nameof(Service.BLL.Models.StorageServerGroup.Name) }), orderby: nameof(Service.BLL.Models.StorageServerGroup.Name))
                                              .Then(task3 =>
                                              {
                                                  storageServerGroups = task3.Result.Value;
                                              });

                                           getObnoLorStorageServerGroupsTasks.Add(getStorageServerGroupsTask);
                                       }

                                       // Blocks this continuation until the ObnoLor defaults and
                                       // group list are in place, so the completion flag below is
                                       // set only after they are.
                                       Task.WaitAll(getObnoLorStorageServerGroupsTasks.ToArray());
                                   }

                                   getStorageServersAndStorageServerGroupsTaskCompleted = true;
                               });

                        getStorageServersAndStorageServerGroupsTasks.Add(getStorageServersTask);

                        // count with top 0 asks only for the number of matching servers, not the
                        // items; a Count above zero marks that one exists.
                        var getAmazonS3CompatibleStorageServersTask = apiClient.GetAmazonS3CompatibleStorageServersAsync(count: true, select: nameof(Common.Models.StorageServers.StorageServer.StorageServerId), top: 0)
                                  .Then(task =>
                                  {
                                      amazonS3CompatibleStorageServerExists = task.Result.Count > 0;

                                      storageServersTabLoading = false;
                                  });

                        getStorageServersAndStorageServerGroupsTasks.Add(getAmazonS3CompatibleStorageServersTask);
                    }
                    else
                    {
                        // No storage requests are made here, so both tabs stop loading and the
                        // storage completion flag is set directly.
                        storageServerGroupsTabLoading = false;
                        storageServersTabLoading = false;
                        getStorageServersAndStorageServerGroupsTaskCompleted = true;
                    }

                    await Task.WhenAll(getStorageServersAndStorageServerGroupsTasks);
                }
            }
            catch (System.Exception exception)
            {
                // A failed request leaves any flags its continuation would have set at their
                // initial values, for example CanAddUser stays false.
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                // Runs on both success and failure so the rendered tabs and buttons reflect
                // whichever flags were set.
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// For example, typing "ann" sets UserName and NewStorageServerGroup both to "ann" until
        /// the group field has been edited once; after that only UserName changes. A non-string
        /// value makes the cast throw.
        /// </summary>
        private void OnUserNameChanged(object newValue)
        {
            if (!newStorageServerGroupChanged)
            {
                model.NewStorageServerGroup = (string)newValue;
            }

            model.UserName = (string)newValue;
        }

        /// <summary>
        /// Marks the group name as user-chosen so later user name changes no longer overwrite it.
        /// </summary>
        private void OnNewStorageServerGroupChanged(object newValue)
        {
            newStorageServerGroupChanged = true;

            model.NewStorageServerGroup = (string)newValue;
        }

        /// <summary>
        /// isSaving stays true for the whole attempt and is reset in finally, on failure as well.
        /// If validation fails, nothing is sent and the page stays.
        /// </summary>
        private async Task OnAddUserAsync()
        {
            try
            {
                isSaving = true;

                if (editContext.Validate())
                {
                    // The mapping happens before the client is created, so a mapping error skips
                    // the request entirely.
                    var request = Mapper.Map<CreateUserRequest>(model);

                    using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        await apiClient.AddUserAsync(request: request);
                    }

                    // Navigation only follows a request that completed without throwing; the query
                    // flag lets the Users page announce the new user.
                    NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("Users"), new NameValueCollection { { "NotifyUserCreatedSuccessfully", "true" } }, true);
                }
            }
            catch (System.Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                isSaving = false;

                StateHasChanged();
            }
        }

        /// <summary>
        /// Leaving the first tab requires a valid form. For example, on tab 0 with an invalid
        /// field, choosing tab 2 keeps index 0, while any change away from another tab is accepted.
        /// </summary>
        private void OnActiveTabIndexChanged(int newIndex)
        {
            if (activeTabIndex == 0 && !editContext.Validate())
            {
                return;
            }

            activeTabIndex = newIndex;
        }
    }
}
