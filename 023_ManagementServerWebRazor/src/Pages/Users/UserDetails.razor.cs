/*
 * Renders the details page for the user named by the UserId route value, and edits that user's
 * settings, groups, storage server groups and storage servers. OnInitializedAsync turns the
 * caller's claims into permission flags. It then uses one API client to load the user into an
 * EditContext, the role list and, if the caller may view storage servers, whether ObnoLor and
 * Amazon S3 compatible servers exist, clearing each tab's loading flag as its request finishes.
 * The render methods build the component tree by hand from those flags, so controls and tabs
 * follow the caller's permissions and the load state. Every field change in the user form queues a
 * PATCH save. Deleting and renaming go through their own dialogs, edit contexts and validators.
 */
using MB = MudBlazor;
using AutoMapper;
using Blazored.FluentValidation;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Roles;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Models.Users;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Components.EventArgs;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.Users;
using ManagementServer.Web.Razor.Processors;
using ManagementServer.Service.BLL.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using NJsonSchema.Infrastructure;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.FontIcons;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Threading.Tasks;

using Role = ManagementServer.Web.Common.Models.Roles.Role;
namespace ManagementServer.Web.Razor.Pages.Users
{
    [Authorize(Policy = "CanViewUsers")]
    [Route("/Users/{UserId:long}")]
    public class UserDetails : BaseNotificationMessage
    {
        /// <summary>
        /// Created in the constructor over view models that never change, so the same contexts
        /// persist across renders. The rename dialog form and the delete dialog form bind to them,
        /// and ChangeUserName and DeleteUserAsync validate them.
        /// </summary>
        private readonly EditContext changeUserNameEditContext;
        private readonly EditContext deleteUserEditContext;
        /// <summary>
        /// Each field change hands OnSaveAsync to this processor rather than calling it directly.
        /// The processor reports exceptions through ErrorHandler.
        /// </summary>
        private readonly SingleTaskSequentialQueueProcessor saveQueueProcessor;
        private bool isCurrentUser;
        /// <summary>
        /// Filled with RoleId and RoleName only, which are exactly the TextField and ValueField the
        /// role drop-down reads.
        /// </summary>
        private IList<Role> roles;
        /// <summary>
        /// Both existence flags stay false unless canViewStorageServers lets the storage server
        /// requests run. While false, the matching tab stays disabled.
        /// </summary>
        private bool obnoLorStorageServerExists;
        private bool amazonS3CompatibleStorageServerExists;
        /// <summary>
        /// True only when the caller can view storage server groups and an ObnoLor server was
        /// found. It gates the StorageServerGroup form item.
        /// </summary>
        private bool displayStorageServerGroup;
        /// <summary>
        /// Set only after both the user request and the roles request finish. Until then the header
        /// and User tab show skeletons instead of reading model.
        /// </summary>
        private bool isInitialDataLoadComplete;
        private bool changeUserNameDialogVisible;
        private bool deleteUserDialogVisible;
        private ClaimsIdentity identity;
        /// <summary>
        /// Every other edit permission below is ANDed with this flag in OnInitializedAsync. A
        /// caller with CanEditRoles but without CanEditUsers still gets canEditRoles false.
        /// </summary>
        private bool canEditUser;
        private bool canDeleteUser;
        private bool canEnableOrDisableUser;
        private bool canUnlockUser;
        private bool canViewRoles;
        private bool canEditRoles;
        private bool canViewGroups;
        private bool canEditGroups;
        private bool canViewStorageServerGroups;
        private bool canEditStorageServerGroups;
        private bool canViewStorageServers;
        private bool canEditStorageServers;
        private bool canResetUserPasswords;
        /// <summary>
        /// Stays null until the user request maps a model. The render paths that read it run only
        /// after isInitialDataLoadComplete, and OnTabIndexChanging reads it when the caller can
        /// edit.
        /// </summary>
        private EditContext editContext;
        /// <summary>
        /// Drives the loader overlay in BuildRenderTree. DeleteUserAsync sets it, and both
        /// OnSaveAsync and DeleteUserAsync clear it in their finally blocks.
        /// </summary>
        private bool isSaving;

        /// <summary>
        /// Keys 0 to 3 follow the order of the tabs that RenderTabs emits: User, Groups, Storage
        /// Server Groups, Storage Servers. OnTabIndexChanging treats index 0 as the User tab.
        /// </summary>
        private readonly Dictionary<int, string> tabs = new Dictionary<int, string>
        {
            {0, "User"},
            {1, "Groups"},
            {2, "StorageServerGroups"},
            {3, "StorageServers"},
        };

        private readonly ChangeUserNameViewModel changeUserNameViewModel = new ChangeUserNameViewModel();
        private readonly DeleteUserModel deleteUserModel = new DeleteUserModel();
        /// <summary>
        /// All three start true so that each tab header shows its spinner until the request it
        /// depends on completes, or until OnInitializedAsync clears it directly.
        /// </summary>
        private bool groupsTabLoading = true;
        private bool storageServerGroupsTabLoading = true;
        private bool storageServersTabLoading = true;
        /// <summary>
        /// Starts as an empty view model so that null-conditional reads such as model?.UserName
        /// during the first render do not depend on the API response.
        /// </summary>
        private ManagementServer.Web.Razor.Models.Users.UserViewModel model = new ManagementServer.Web.Razor.Models.Users.UserViewModel();

        public UserDetails()
        {
            changeUserNameEditContext = new EditContext(changeUserNameViewModel);
            deleteUserEditContext = new EditContext(deleteUserModel);
            // The lambda reads ErrorHandler only when it is invoked. The cascading parameter,
            // which is not yet assigned when the constructor runs, is therefore used once it has
            // been supplied.
            saveQueueProcessor = new SingleTaskSequentialQueueProcessor(ex => ErrorHandler.ProcessErrorAsync(ex));
        }

        [Parameter]
        public long UserId { get; set; }

        [Inject]
        private IMapper Mapper { get; set; }

        [Inject]
        private UserRepository UserRepository { get; set; }

        [Inject]
        private IStorageServerRepository StorageServerRepository { get; set; }


        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// The Groups tab becomes usable only after the user request finishes, because its loading
        /// flag is cleared in that continuation.
        /// </summary>
        private bool GroupsTabDisabled
        {
            get { return !canViewGroups || groupsTabLoading; }
        }

        /// <summary>
        /// Unlike the Groups tab, this tab depends on the existence of a server rather than on its
        /// loading flag. The spinner and the disabled state are therefore set independently.
        /// </summary>
        private bool StorageServerGroupsTabDisabled
        {
            get { return !canViewStorageServerGroups || !obnoLorStorageServerExists; }
        }

        private bool StorageServersTabDisabled
        {
            get { return !canViewStorageServers || !amazonS3CompatibleStorageServerExists; }
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The permissions are fixed once here. Every later decision about what to render
                // or allow reads these cached flags rather than the claims.
                AuthenticationState authenticationState = await AuthenticationState;
                var user = authenticationState.User;
                identity = user.Identity as ClaimsIdentity;
                AuthenticatedUser authenticatedUser = new AuthenticatedUser(user);
                canEditUser = authenticatedUser.CanEditUsers;
                canViewRoles = authenticatedUser.CanViewRoles;
                canEditRoles = canEditUser && authenticatedUser.CanEditRoles;
                canViewGroups = authenticatedUser.CanViewGroups;
                canEditGroups = canEditUser && authenticatedUser.CanEditGroups;
                canViewStorageServerGroups = authenticatedUser.CanViewStorageServerGroups;
                canEditStorageServerGroups = canEditUser && authenticatedUser.CanEditStorageServerGroups;
                canViewStorageServers = authenticatedUser.CanViewStorageServers;
                canEditStorageServers = canEditUser && authenticatedUser.CanEditStorageServers;
                canResetUserPasswords = canEditUser && authenticatedUser.CanResetUserPasswords;

                // These user properties are left out of the select list sent to the API, so the
                // response carries no values for them.
                string[] excludeUserProperties =
                {
                    nameof(User.NumberOfAgents),
                    nameof(User.NumberOfCloudStorageAccounts),
                    nameof(User.AmazonS3CompatibleCloudStorageAccountsUsedSpaceInGigabytes),
                    nameof(User.ObnoLorCloudStorageAccountsUsedSpaceInGigabytes),
                    nameof(User.UsedSpaceInGigabytes),
                    nameof(User.NumberOfAgentsRunningOnMicrosoftWindowsWorkstationOperatingSystem),
                    nameof(User.NumberOfAgentsRunningOnMicrosoftWindowsServerOperatingSystem)
                };
                // Builds the select list by reflection over User. A property is dropped if it has
                // JsonIgnore or JsonExtensionData, if its type is exactly ICollection<T>, or if it
                // is in the exclusion list. A property typed List<T> is not ICollection<> by
                // generic definition, so it stays in the list. The remaining names are joined with
                // commas, for example "UserName,EmailAddress".
                IEnumerable<string> expand = typeof(User).GetProperties()
                                                          .Where(x => x.GetCustomAttribute<JsonIgnoreAttribute>() == null &&
                                                                      x.GetCustomAttribute<JsonExtensionDataAttribute>() == null &&
                                                                      (!x.PropertyType.IsGenericType || x.PropertyType.GetGenericTypeDefinition() != typeof(ICollection<>)) &&
                                                                      !excludeUserProperties.Contains(x.Name))
                                                          .Select(property => property.Name);

                // All the requests below share this one client. They are awaited together inside
                // the using block so that none outlives the client's disposal.
                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // The continuation runs after the request and reads task.Result. It maps the
                    // response, derives the per-user permissions, creates the form's EditContext
                    // and unlocks the Groups tab.
                    Task userRequestTask = apiClient.GetUserAsync(UserId, select: string.Join(',', expand)).Then(task =>
                    {
                        model = Mapper.Map<User, ManagementServer.Web.Razor.Models.Users.UserViewModel>(task.Result);
                        isCurrentUser = identity.Name == model.OriginalUserName;
                        // Example: an editor viewing another user named "Admin" with no storage
                        // server group gets false, because the ordinal ignore-case comparison
                        // matches "admin". If the user has a storage server group, the editor also
                        // needs canEditStorageServerGroups.
                        canDeleteUser = canEditUser && !isCurrentUser && (string.IsNullOrEmpty(model.StorageServerGroup) || canEditStorageServerGroups) && !model.OriginalUserName.Equals("admin", System.StringComparison.OrdinalIgnoreCase);
                        canEnableOrDisableUser = canEditUser && !isCurrentUser;
                        // Computed once from the loaded state. A user who is not locked out
                        // therefore gets a disabled lockout switch, so the switch can only be used
                        // to clear an existing lock.
                        canUnlockUser = canEditUser && model.IsLockedOut;
                        editContext = new EditContext(model);
                        groupsTabLoading = false;

                        // Seeds the rename dialog with the current name so that it opens
                        // pre-filled.
                        changeUserNameViewModel.NewUserName = model.UserName;
                        if (canEditUser)
                        {
                            // Only editors get autosave. Read-only viewers never trigger PATCH
                            // requests, even if a field change fires.
                            editContext.OnFieldChanged += async (sender, args) => { await OnFieldChangedAsync(sender, args); };
                        }
                    });

                    Task rolesTask = apiClient.GetRolesAsync(select: string.Join(',', new[] {"RoleId", "RoleName"})).Then(task =>
                    {
                        roles = task.Result.Value;
                    });

                    // The header and User tab need both the user and the roles, so the completion
                    // flag waits for both tasks rather than for either one.
                    Task initialDataLoadTask = Task.WhenAll(userRequestTask, rolesTask).Then(task =>
                    {
                        isInitialDataLoadComplete = true;
                    });

                    List<Task> tasks = new List<Task> {initialDataLoadTask};

                    // Without permission to view storage servers, no server requests are made.
                    // Both existence flags stay false, so both storage tabs stay disabled, and
                    // their spinners are cleared straight away in the else branch.
                    if (canViewStorageServers)
                    {
                        Task storageServersTask =
                            apiClient.GetStorageServersAsync(select: string.Join(',', new[] {"StorageServerId"})).Then(task =>
                            {
                                // Only the presence of a ObnoLor server matters here. Without one,
                                // the Storage Server Groups tab is disabled and the group field is
                                // hidden.
                                obnoLorStorageServerExists = task.Result.Value.Any(x => x is ObnoLorStorageServer);
                                displayStorageServerGroup = canViewStorageServerGroups && obnoLorStorageServerExists;
                                storageServerGroupsTabLoading = false;
                            });
                        tasks.Add(storageServersTask);

                        Task amazonS3CompatibleStorageServersTask = apiClient.GetAmazonS3CompatibleStorageServersAsync(null, null, "StorageServerId", null, null, null, 0, null, true).Then(task =>
                        {
                            // Only the count is checked, so any non-zero result enables the
                            // Storage Servers tab.
                            amazonS3CompatibleStorageServerExists = task.Result.Count > 0;
                            storageServersTabLoading = false;
                        });
                        tasks.Add(amazonS3CompatibleStorageServersTask);
                    }
                    else
                    {
                        storageServerGroupsTabLoading = false;
                        storageServersTabLoading = false;
                    }

                    await Task.WhenAll(tasks);
                }

                // Called on every successful load. The key passed first presumably selects whether
                // the message is shown, but that logic is not in this class.
                DisplayMessage("NotifyUserUpdatedSuccessfully", "User updated successfully.");
            }
            catch (System.Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // The continuations above only assign fields. This re-render is what shows the
                // loaded data, and it also runs after a failure so that the error state is
                // rendered.
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        private async Task OnSaveAsync()
        {
            try
            {
                // If validation fails, no request is sent and the fields are not saved.
                if (!editContext.Validate())
                {
                    return;
                }

                NotificationService.Instance.HideAll();
                NotificationService.Instance.Show(new NotificationModel { Text = "Saving changes...", ThemeColor = "primary" });

                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // Only the three timestamps are selected because the client already holds
                    // every value it just sent. These are copied back from the server's response.
                    string[] expand = {nameof(model.LastActivityDate), nameof(model.LastLoginDate), nameof(model.LastModified)};
                    // The "return=representation" value asks for the updated user in the response,
                    // and the timestamps are read from that result.
                    User result = await apiClient.PatchUserAsync(UserId, "return=representation", model, select: string.Join(',', expand));
                    model.LastActivityDate = result.LastActivityDate;
                    model.LastLoginDate = result.LastLoginDate;
                    model.LastModified = result.LastModified;
                }

                // in case the user's user name was changed
                if (model.UserName != model.OriginalUserName)
                {
                    // Keeps OriginalUserName equal to the saved name, so later comparisons and the
                    // next change detection start from the value now stored on the server.
                    model.OriginalUserName = model.UserName;
                }

                NotifyUserUpdated();
            }
            catch (System.Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                isSaving = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Also passed as OnUpdated to the tab child components, so their updates show the same
        /// toast. The toast clears earlier notifications and closes after 6000 ms.
        /// </summary>
        private void NotifyUserUpdated()
        {
            NotificationService.Instance.HideAll();
            NotificationService.Instance.Show(new NotificationModel
            {
                Text = "User updated successfully.",
                ThemeColor = "success",
                ShowIcon = true,
                CloseAfter = 6000
            });
        }

        /// <summary>
        /// Copies the user's name and storage server group into the delete model before the dialog
        /// opens, because the delete validator and form read them from that model.
        /// </summary>
        private void OnDelete()
        {
            deleteUserModel.User = model.UserName;
            deleteUserModel.StorageServerGroup = model.StorageServerGroup;
            deleteUserDialogVisible = true;
        }

        private async Task DeleteUserAsync()
        {
            bool saved = false;
            try
            {
                // Set before validation, so an early return still passes through the finally block
                // and clears the overlay.
                isSaving = true;
                if (!deleteUserEditContext.Validate())
                {
                    return;
                }

                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                   // The storage server group is deleted together with the user only if the
                   // dialog's switch was turned on. By default the switch is off.
                   await apiClient.DeleteUserAsync(UserId, deleteStorageServerGroup: deleteUserModel.DeleteStorageServerGroup);
                }

                saved = true;
                // Navigation happens only after a successful delete and carries a
                // NotifyUserDeletedSuccessfully=true query value to the Users page.
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./Users"), new NameValueCollection { { "NotifyUserDeletedSuccessfully", "true" } }, true);
            }
            catch (System.Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                isSaving = false;
                if (saved)
                {
                    // On failure the dialog stays open, so the user still sees the confirmation
                    // after the error is reported.
                    deleteUserDialogVisible = false;
                }
                StateHasChanged();
            }
        }

        private async Task OnFieldChangedAsync(object sender, FieldChangedEventArgs e)
        {
            // Each field change queues a full PATCH of the whole model rather than saving a single
            // field.
            await saveQueueProcessor.EnqueueTaskAsync(OnSaveAsync);
        }

        private void OnTabIndexChanging(TabIndexChangeEventArgs args)
        {
            // the component gets fresh data when the tab index changes for the user model;
            // validations added on the server side are not present in the edit context on the first page load or anymore after switching tabs;
            // therefore, when switching from the user tab to another one, check if the form is valid and cancel the index change if not
            if (canEditUser && args.CurrentTabIndex == 0 && !editContext.Validate())
            {
                args.Cancel = true;
            }
        }

        private void ChangeUserName()
        {
            if (!changeUserNameEditContext.Validate())
            {
                return;
            }

            // Example: on a page whose base-relative path is Users/5, ReturnUrl becomes Users/5.
            // The query string built from ChangeUserNameModel then carries both the new name and
            // that return path.
            string returnUrl = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);
            NameValueCollection queryString = new ChangeUserNameModel { NewUserName = changeUserNameViewModel.NewUserName, ReturnUrl = returnUrl }.ToHttpValueCollection();
            Uri baseUri = new Uri(NavigationManager.BaseUri);

            UriBuilder builder = new UriBuilder(new Uri(baseUri, "Manage/ChangeUserName"))
            {
                Query = queryString.ToString()
            };

            // Makes the target relative to the base URI, so the navigation keeps the application's
            // base path.
            Uri targetUri = baseUri.MakeRelativeUri(builder.Uri);

            // forceLoad leaves the Blazor circuit for a full page request to
            // Manage/ChangeUserName, because the rename is handled outside this component.
            NavigationManager.NavigateTo(targetUri.ToString(), forceLoad: true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", model?.UserName);
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderBreadcrumbs);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "id", "BlazorBody");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "style", "position: relative; width: 100%; height: 100%;");

            builder.OpenComponent<TelerikLoaderContainer>(8);
            builder.AddAttribute(9, "OverlayThemeColor", "light");
            // The overlay is tied to isSaving, so it covers the page only while a delete or save
            // is in progress.
            builder.AddAttribute(10, "Visible", isSaving);
            builder.AddAttribute(11, "Text", (string)null);
            builder.AddAttribute(12, "Class", "initial-data-loader");
            builder.AddAttribute(13, "Template", (RenderFragment)(loader =>
            {
                loader.OpenComponent<TelerikLoader>(0);
                loader.AddAttribute(1, "Type", LoaderType.InfiniteSpinner);
                loader.AddAttribute(2, "Size", "lg");
                loader.CloseComponent();
            }));
            builder.CloseComponent();

            // The region gives RenderHeader its own sequence numbering, so its numbers starting at
            // 0 do not collide with the ones used here.
            builder.OpenRegion(14);
            RenderHeader(builder);
            builder.CloseRegion();

            builder.OpenComponent<CustomTabStrip>(15);
            builder.AddAttribute(16, "Tabs", tabs);
            // Tab contents are kept between tab switches, so the child components are not
            // recreated each time the tab index changes.
            builder.AddAttribute(17, "PersistTabContent", true);
            builder.AddAttribute(18, "TabIndexChanging", EventCallback.Factory.Create<TabIndexChangeEventArgs>(this, OnTabIndexChanging));
            builder.AddAttribute(19, "ChildContent", (RenderFragment)RenderTabs);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderBreadcrumbs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Breadcrumb>(0);
            builder.AddAttribute(1, "Uri", BaseAddressProvider.ToAbsoluteUri("Settings"));
            builder.AddAttribute(2, "Title", "Settings");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumb>(3);
            builder.AddAttribute(4, "Uri", BaseAddressProvider.ToAbsoluteUri("Users"));
            builder.AddAttribute(5, "Title", "Users");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumb>(6);
            builder.AddAttribute(7, "Title", model?.UserName);
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h2");

            // Until the user and the roles are loaded, a skeleton replaces the name, the delete
            // button and its dialog, so nothing reads a partly loaded model.
            if (!isInitialDataLoadComplete)
            {
                AddSkeleton(builder, 1, "33.5px", "200px");
            }
            else
            {
                builder.AddContent(2, model?.UserName);

                builder.OpenComponent<TelerikButton>(3);
                builder.AddAttribute(4, "Id", "Delete");
                builder.AddAttribute(5, "Icon", FontIcon.Trash);
                builder.AddAttribute(6, "ThemeColor", "error");
                builder.AddAttribute(7, "FillMode", "link");
                builder.AddAttribute(8, "Enabled", canDeleteUser);
                builder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDelete));
                builder.CloseComponent();

                builder.OpenComponent<TelerikDialog>(10);
                builder.AddAttribute(11, "Title", "Are you sure?");
                builder.AddAttribute(12, "Visible", deleteUserDialogVisible);
                // Keeps deleteUserDialogVisible in step when the dialog closes itself, so the next
                // render does not reopen it.
                builder.AddAttribute(13, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { deleteUserDialogVisible = value; }));
                builder.AddAttribute(14, "DialogContent", (RenderFragment)RenderDeleteUserDialogContent);
                builder.AddAttribute(15, "DialogButtons", (RenderFragment)RenderDeleteUserDialogButtons);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderDeleteUserDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "confirmDeleteUserDialog");
            builder.AddContent(2, "Are you sure you want to delete this user?");

            // The extra form and its validator are rendered only when the user has a storage
            // server group. For a user without one, the dialog is a plain confirmation.
            if (!string.IsNullOrEmpty(model.StorageServerGroup))
            {
                builder.OpenComponent<TelerikForm>(3);
                builder.AddAttribute(4, "EditContext", deleteUserEditContext);
                builder.AddAttribute(5, "ValidationMessageType", FormValidationMessageType.None);
                builder.AddAttribute(6, "FormValidation", (RenderFragment)(validation =>
                    AddValidation(validation, new DeleteUserModel.DeleteUserModelValidator(identity.Name, StorageServerRepository, UserRepository))));
                builder.AddAttribute(7, "FormItems", (RenderFragment)RenderDeleteStorageServerGroupItems);
                // The empty fragment replaces the form's buttons. Submitting is done by the
                // dialog's OK button through DeleteUserAsync instead.
                builder.AddAttribute(8, "FormButtons", (RenderFragment)(buttons => { }));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void RenderDeleteStorageServerGroupItems(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<br>");
            builder.OpenElement(1, "label");
            builder.AddAttribute(2, "Class", "d-inline-block");
            builder.AddContent(3, "Delete storage server group '");
            builder.AddContent(4, model.StorageServerGroup);
            builder.AddContent(5, "'?");
            builder.CloseElement();
            builder.AddMarkupContent(6, "<br>");

            // Bound to DeleteStorageServerGroup, which DeleteUserAsync passes to the API. It
            // starts at the model's default value, false.
            builder.OpenComponent<TelerikSwitch<bool>>(7);
            builder.AddAttribute(8, "Id", "DeleteStorageServerGroup");
            builder.AddAttribute(9, "Width", "70px");
            builder.AddAttribute(10, "OnLabel", "Yes");
            builder.AddAttribute(11, "OffLabel", "No");
            builder.AddAttribute(12, "Value", deleteUserModel.DeleteStorageServerGroup);
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { deleteUserModel.DeleteStorageServerGroup = value; }));
            builder.AddAttribute(14, "ValueExpression", (Expression<Func<bool>>)(() => deleteUserModel.DeleteStorageServerGroup));
            builder.CloseComponent();
        }

        private void RenderDeleteUserDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikButton>(0);
            builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteUserAsync));
            builder.AddAttribute(2, "ThemeColor", "primary");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, "OK")));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(4);
            builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { deleteUserDialogVisible = false; }));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Cancel")));
            builder.CloseComponent();
        }

        /// <summary>
        /// The User tab is always present and enabled. The other three are built by AddTab with
        /// sequence numbers 3, 4 and 5, each inside its own region.
        /// </summary>
        private void RenderTabs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TabStripTab>(0);
            builder.AddAttribute(1, "Title", "User");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderUserTab);
            builder.CloseComponent();

            // The content lambdas check permission again, so a disabled tab renders no child
            // component, and no child component issues requests it has no permission for.
            AddTab(builder, 3, "Groups", GroupsTabDisabled, groupsTabLoading, content =>
            {
                if (canViewGroups)
                {
                    AddUserComponent<Components.UserGroups>(content, canEditGroups);
                }
            });

            AddTab(builder, 4, "Storage Server Groups", StorageServerGroupsTabDisabled, storageServerGroupsTabLoading, content =>
            {
                if (!StorageServerGroupsTabDisabled)
                {
                    AddUserComponent<Components.UserStorageServerGroups>(content, canEditStorageServerGroups);
                }
            });

            AddTab(builder, 5, "Storage Servers", StorageServersTabDisabled, storageServersTabLoading, content =>
            {
                if (!StorageServersTabDisabled)
                {
                    AddUserComponent<Components.UserStorageServers>(content, canEditStorageServers);
                }
            });
        }

        private void AddTab(RenderTreeBuilder builder, int sequence, string title, bool disabled, bool loading, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TabStripTab>(0);
            builder.AddAttribute(1, "Title", title);
            builder.AddAttribute(2, "Disabled", disabled);
            // The spinner is always rendered. Only its CSS class changes with loading, so the
            // header keeps the same tree shape while loading and after.
            builder.AddAttribute(3, "HeaderTemplate", (RenderFragment)(header =>
            {
                header.AddContent(0, title + " ");
                header.OpenComponent<TelerikLoader>(1);
                header.AddAttribute(2, "Class", loading ? "loading-indicator" : "not-loading-indicator");
                header.AddAttribute(3, "ThemeColor", "primary");
                header.AddAttribute(4, "Size", "sm");
                header.CloseComponent();
            }));
            builder.AddAttribute(4, "Content", content);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Each child component gets the same UserId and an edit flag, and it reports changes back
        /// through NotifyUserUpdated.
        /// </summary>
        private void AddUserComponent<TComponent>(RenderTreeBuilder builder, bool canEdit) where TComponent : IComponent
        {
            builder.OpenComponent<TComponent>(0);
            builder.AddAttribute(1, "UserId", UserId);
            builder.AddAttribute(2, "CanEdit", canEdit);
            builder.AddAttribute(3, "OnUpdated", new Action(NotifyUserUpdated));
            builder.CloseComponent();
        }

        private void RenderUserTab(RenderTreeBuilder builder)
        {
            // The skeleton and the form use different sequence numbers (0 and 1), so the diff
            // treats the switch from skeleton to form as a replacement rather than an update.
            if (!isInitialDataLoadComplete)
            {
                AddSkeleton(builder, 0, "535px", "100%");
                return;
            }

            builder.OpenComponent<TelerikForm>(1);
            builder.AddAttribute(2, "EditContext", editContext);
            builder.AddAttribute(3, "ValidationMessageType", FormValidationMessageType.None);
            // FluentValidationValidator attaches this validator to editContext. It is what
            // Validate in OnSaveAsync and OnTabIndexChanging checks.
            builder.AddAttribute(4, "FormValidation", (RenderFragment)(validation =>
                AddValidation(validation, new ManagementServer.Web.Razor.Models.Users.UserViewModel.UserViewModelValidator(UserRepository, StorageServerRepository))));
            builder.AddAttribute(5, "FormItems", (RenderFragment)RenderUserFormItems);
            builder.AddAttribute(6, "FormButtons", (RenderFragment)(buttons => { }));
            builder.CloseComponent();
        }

        private void RenderUserFormItems(RenderTreeBuilder builder)
        {
            // Disabled for the caller's own account, because canEnableOrDisableUser excludes the
            // current user.
            AddSwitchFormItem(builder, 0, "Enabled", canEnableOrDisableUser, () => model.Enabled, model.Enabled, value => { model.Enabled = value; });

            // An editor viewing their own account cannot edit the name inline. The name is shown
            // read-only with a pencil button that opens the rename dialog, which navigates to a
            // separate page.
            if (canEditUser && isCurrentUser)
            {
                builder.OpenComponent<Label<string>>(1);
                builder.AddAttribute(2, "For", (Expression<Func<string>>)(() => model.UserName));
                builder.CloseComponent();

                builder.AddContent(3, model.UserName);

                builder.OpenComponent<TelerikButton>(4);
                builder.AddAttribute(5, "Id", "EditUserName");
                builder.AddAttribute(6, "Icon", FontIcon.Pencil);
                builder.AddAttribute(7, "ThemeColor", "primary");
                builder.AddAttribute(8, "FillMode", "link");
                builder.AddAttribute(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { changeUserNameDialogVisible = true; }));
                builder.CloseComponent();

                builder.OpenComponent<TelerikDialog>(10);
                builder.AddAttribute(11, "Title", "Change user name");
                builder.AddAttribute(12, "Visible", changeUserNameDialogVisible);
                builder.AddAttribute(13, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { changeUserNameDialogVisible = value; }));
                builder.AddAttribute(14, "DialogContent", (RenderFragment)RenderChangeUserNameDialogContent);
                builder.AddAttribute(15, "DialogButtons", (RenderFragment)RenderChangeUserNameDialogButtons);
                builder.CloseComponent();
            }
            else
            {
                // Every other case uses a plain form item, which is read-only unless the caller
                // can edit users.
                AddFormItem(builder, 16, "UserName", canEditUser);
            }

            // The password fields are rendered only for callers who may reset passwords, so other
            // callers never send password values in the PATCHed model.
            if (canResetUserPasswords)
            {
                AddPasswordFormItem(builder, 17, "Password", () => model.Password, model.Password, value => { model.Password = value; });
                AddPasswordFormItem(builder, 18, "ConfirmPassword", () => model.ConfirmPassword, model.ConfirmPassword, value => { model.ConfirmPassword = value; });
            }

            AddFormItem(builder, 19, "EmailAddress", canEditUser);
            AddFormItem(builder, 20, "Description", canEditUser);

            if (canViewRoles)
            {
                builder.OpenComponent<FormItem>(21);
                builder.AddAttribute(22, "Field", "Role");
                builder.AddAttribute(23, "Template", (RenderFragment)RenderRoleTemplate);
                builder.CloseComponent();
            }

            // True only when the caller may view storage server groups and a ObnoLor server
            // exists.
            if (displayStorageServerGroup)
            {
                AddFormItem(builder, 24, "StorageServerGroup", canEditUser);
            }

            AddFormItem(builder, 25, "Comments", canEditUser);

            // Enabled only when canUnlockUser was true at load, that is, when the caller can edit
            // and the user was locked out.
            AddSwitchFormItem(builder, 26, "IsLockedOut", canUnlockUser, () => model.IsLockedOut, model.IsLockedOut, value => { model.IsLockedOut = value; });
        }

        private void RenderRoleTemplate(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Label<Role>>(0);
            builder.AddAttribute(1, "For", (Expression<Func<Role>>)(() => model.Role));
            builder.CloseComponent();

            // Bound to model.RoleId, with RoleId as the value field and RoleName as the text
            // field, matching the columns requested in GetRolesAsync. Editing also requires
            // canEditRoles.
            builder.OpenComponent<TelerikDropDownList<Role, long>>(2);
            builder.AddAttribute(3, "Id", "Role");
            builder.AddAttribute(4, "TextField", "RoleName");
            builder.AddAttribute(5, "ValueField", "RoleId");
            builder.AddAttribute(6, "Data", roles);
            builder.AddAttribute(7, "Enabled", canEditRoles);
            builder.AddAttribute(8, "Value", model.RoleId);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<long>(this, value => { model.RoleId = value; }));
            builder.AddAttribute(10, "ValueExpression", (Expression<Func<long>>)(() => model.RoleId));
            builder.AddAttribute(11, "DropDownListSettings", (RenderFragment)(settings =>
            {
                settings.OpenComponent<DropDownListPopupSettings>(0);
                settings.AddAttribute(1, "Height", "auto");
                settings.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderChangeUserNameDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "changeUserNameDialog");

            builder.OpenComponent<TelerikForm>(2);
            builder.AddAttribute(3, "EditContext", changeUserNameEditContext);
            builder.AddAttribute(4, "ValidationMessageType", FormValidationMessageType.None);
            builder.AddAttribute(5, "FormValidation", (RenderFragment)(validation =>
                AddValidation(validation, new ChangeUserNameViewModel.ChangeUserNameViewModelValidator(UserRepository))));
            builder.AddAttribute(6, "FormItems", (RenderFragment)(items =>
            {
                items.OpenComponent<FormItem>(0);
                items.AddAttribute(1, "Id", "NewUserName");
                items.AddAttribute(2, "Field", "NewUserName");
                items.CloseComponent();
            }));
            builder.AddAttribute(7, "FormButtons", (RenderFragment)(buttons => { }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void RenderChangeUserNameDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikButton>(0);
            // Submit type lets the rename form be confirmed from the dialog. OnClick still goes
            // through ChangeUserName, which validates before navigating.
            builder.AddAttribute(1, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeUserName));
            builder.AddAttribute(3, "ThemeColor", "primary");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, "OK")));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(5);
            builder.AddAttribute(6, "ButtonType", ButtonType.Button);
            builder.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { changeUserNameDialogVisible = false; }));
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Cancel")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Registers the given FluentValidation validator on the enclosing form and adds a
        /// validation summary. Because every form here sets ValidationMessageType to None, errors
        /// appear only in this summary.
        /// </summary>
        private static void AddValidation(RenderTreeBuilder builder, object validator)
        {
            builder.OpenComponent<FluentValidationValidator>(0);
            builder.AddAttribute(1, "Validator", validator);
            builder.CloseComponent();

            builder.OpenComponent<TelerikValidationSummary>(2);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wrapped in a region so that callers can pass any sequence number while the inner
        /// numbering stays fixed at 0 to 4.
        /// </summary>
        private static void AddSkeleton(RenderTreeBuilder builder, int sequence, string height, string width)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MB.MudSkeleton>(0);
            builder.AddAttribute(1, "Height", height);
            builder.AddAttribute(2, "Width", width);
            builder.AddAttribute(3, "SkeletonType", MB.SkeletonType.Rectangle);
            builder.AddAttribute(4, "Animation", MB.Animation.Pulse);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The same string is used as the element Id and as the bound Field, so it must match a
        /// property name on the form's model, for example "EmailAddress".
        /// </summary>
        private static void AddFormItem(RenderTreeBuilder builder, int sequence, string field, bool enabled)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<FormItem>(0);
            builder.AddAttribute(1, "Id", field);
            builder.AddAttribute(2, "Field", field);
            builder.AddAttribute(3, "Enabled", enabled);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// The same expression is passed as For and as ValueExpression, so the label and the
        /// validation both refer to the bound property. valueChanged writes the new value back to
        /// the model.
        /// </summary>
        private void AddSwitchFormItem(RenderTreeBuilder builder, int sequence, string field, bool enabled, Expression<Func<bool>> valueExpression, bool value, Action<bool> valueChanged)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<SwitchFormItem>(0);
            builder.AddAttribute(1, "Id", field);
            builder.AddAttribute(2, "Field", field);
            builder.AddAttribute(3, "Enabled", enabled);
            builder.AddAttribute(4, "For", valueExpression);
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<bool>(this, valueChanged));
            builder.AddAttribute(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddPasswordFormItem(RenderTreeBuilder builder, int sequence, string field, Expression<Func<string>> valueExpression, string value, Action<string> valueChanged)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<PasswordFormItem>(0);
            builder.AddAttribute(1, "Id", field);
            builder.AddAttribute(2, "Field", field);
            builder.AddAttribute(3, "For", valueExpression);
            builder.AddAttribute(4, "Placeholder", "•••••••••");
            // "new-password" asks the browser not to fill in a saved password, so the fields start
            // empty.
            builder.AddAttribute(5, "AutoComplete", "new-password");
            builder.AddAttribute(6, "Value", value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, valueChanged));
            builder.AddAttribute(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
