/*
 * Runs a page that creates a group. On load it fetches the group hierarchy and uses the user's
 * permissions to decide whether the new group may sit at the root or must get a parent. The form
 * edits one shared request model, and users, notes and installers collected on other tabs are kept
 * in separate lists. On submit it validates, copies those lists into the request, posts it and
 * returns to the agents and groups page with a success flag. The nested validator asks the server
 * whether a sibling group already uses the same name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using FluentValidation;
using FluentValidation.Internal;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Razor.Models.Users;
using ManagementServer.Web.Razor.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using ManagementServer.Web.Razor.Abstractions;
using Microsoft.AspNetCore.Components.Forms;

namespace ManagementServer.Web.Razor.Pages.Groups
{
    /// <summary>
    ///     Page to create new groups.
    /// </summary>
    [Authorize(Policy = "CanEditGroups")]
    [Route("/Groups/CreateGroup")]
    public partial class CreateGroup : ComponentBase
    {
        /// <summary>
        /// Filled once during initialization; its first element is the default parent when the
        /// group cannot be created at the root.
        /// </summary>
        private readonly List<TreeListItem> groups = new List<TreeListItem>();
        private readonly CreateGroupRequest model = new CreateGroupRequest();

        private FluentValidationValidator createGroupRequestValidator;

        /// <summary>
        /// Only leaving tab 0 is gated on validation; see OnActiveTabIndexChanged.
        /// </summary>
        private int activeTabIndex;
        /// <summary>
        /// Starts true so the loading state shows until OnInitializedAsync finishes.
        /// </summary>
        private bool showLoading = true;
        private EditContext editContext;
        private bool usersTabDisabled;

        /// <summary>
        /// When true, ParentGroupId is null, which creates the group at the top level; canAddAsRoot
        /// is set only for users who can access all groups.
        /// </summary>
        private bool addAsRoot;
        private bool canAddAsRoot;

        /// <summary>
        ///     The users of the group.
        /// </summary>
        private IEnumerable<User> users = new List<User>();

        /// <summary>
        ///     The assigned backup client installers.
        /// </summary>
        private IEnumerable<BackupClientSetupInstaller> backupClientSetupInstallers = new List<BackupClientSetupInstaller>();

        /// <summary>
        ///     The notes of the group.
        /// </summary>
        private IEnumerable<GroupNote> groupNotes = new List<GroupNote>();

        /// <summary>
        ///     Gets the navigation manager.
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        ///     Gets or sets the task whose result contains the authentication state for the current user.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        /// <summary>
        ///     Gets or sets the error handler.
        /// </summary>
        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            try
            {
                var authenticationState = await AuthenticationState;
                var authenticatedUser = new AuthenticatedUser(authenticationState.User);
                // The edit context wraps the same model instance that is posted, so tab validation
                // checks exactly the data being sent.
                editContext = new EditContext(model);

                usersTabDisabled = !authenticatedUser.CanEditUsers;

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // The client lives only for this call and is disposed before the permission
                    // checks below.
                    groups.AddRange(await apiClient.GetGroupHierarchyAsync());
                }

                // Users without access to all groups cannot create root groups, so a parent is
                // preselected; an empty hierarchy leaves ParentGroupId null.
                if (authenticatedUser.CanAccessAllGroups)
                {
                    canAddAsRoot = true;
                    addAsRoot = true;
                }
                else
                {
                    canAddAsRoot = false;
                    addAsRoot = false;
                    SelectFirstItem();
                }
            }
            catch (Exception exception)
            {
                // Failures go to the cascaded handler; the finally block still clears the loading
                // state and re-renders.
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                showLoading = false;
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        private void SelectFirstItem()
        {
            // With groups [A (Id 5), B (Id 9)] the parent becomes 5; with no groups the current
            // value is left unchanged.
            if (groups.Any())
            {
                model.ParentGroupId = groups.First().Id;
            }
        }

        /// <summary>
        /// The checkbox value arrives boxed as object and is cast to bool; unchecking picks the
        /// first group, checking clears the parent.
        /// </summary>
        private void AddAsRootChanged(object isAddAsRootChecked)
        {
            if (!(bool)isAddAsRootChecked)
            {
                SelectFirstItem();
                return;
            }

            model.ParentGroupId = null;
        }

        private async Task OnAddGroupAsync()
        {
            try
            {
                // Set before validation so that the early return on invalid input still passes
                // through finally and resets it.
                showLoading = true;

                if (!await createGroupRequestValidator.ValidateAsync())
                {
                    return;
                }

                // Map the users
                model.Users = new Collection<Uri>();

                // Each collection is rebuilt on every submit, so retrying after an error does not
                // duplicate entries. A user with id 42 becomes the absolute URI for
                // "api/Users(42)".
                foreach (var user in users)
                {
                    model.Users.Add(BaseAddressProvider.ToAbsoluteUri($"api/Users({user.UserId})"));
                }

                // Map the notes
                model.Notes = new Collection<CreateGroupRequest.GroupNote>();

                foreach (var groupNote in groupNotes)
                {
                    // Only the note text is copied into the request.
                    model.Notes.Add(new CreateGroupRequest.GroupNote()
                    {
                        Note = groupNote.Note,
                    });
                }

                // Map the backup client setup installers
                model.BackupClientSetupInstallers = new Collection<Uri>();

                foreach (var backupClientSetupInstaller in backupClientSetupInstallers)
                {
                    // Installers are referenced by absolute URI in the same way as users, using
                    // their installer id.
                    model.BackupClientSetupInstallers.Add(BaseAddressProvider.ToAbsoluteUri($"api/BackupClientSetupInstallers({backupClientSetupInstaller.BackupClientSetupInstallerId})"));
                }

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // The response is not read; an exception skips the navigation and goes to the
                    // error handler.
                    await apiClient.CreateGroupAsync("return=representation", model, null, "GroupId", null, CancellationToken.None);
                }

                // The query flag NotifyGroupCreatedSuccessfully=true is added to the
                // AgentsAndGroups address.
                NavigationManager.NavigateToWithQueryString(
                    BaseAddressProvider.ToAbsoluteUri("AgentsAndGroups"),
                    new System.Collections.Specialized.NameValueCollection
                    {
                        { "NotifyGroupCreatedSuccessfully", "true" },
                    },
                    true);
            }
            catch (Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                showLoading = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Leaving tab 0 with an invalid form keeps the index at 0; switches that start from any
        /// other tab are always accepted.
        /// </summary>
        private void OnActiveTabIndexChanged(int newIndex)
        {
            if (activeTabIndex == 0 && !editContext.Validate())
            {
                return;
            }

            activeTabIndex = newIndex;
        }

        /// <summary>
        /// Checks name uniqueness among siblings through a filtered group query, creating its own
        /// API client for each call.
        /// </summary>
        public class UniqueGroupBlazorValidator : IUniqueGroupValidator
        {
            private readonly IApiClientFactory apiClientFactory;
            private readonly IBaseAddressProvider baseAddressProvider;
            private readonly ICookieProvider cookieProvider;

            public UniqueGroupBlazorValidator(IApiClientFactory apiClientFactory, IBaseAddressProvider baseAddressProvider, ICookieProvider cookieProvider)
            {
                this.apiClientFactory = apiClientFactory;
                this.baseAddressProvider = baseAddressProvider;
                this.cookieProvider = cookieProvider;
            }

            public async Task<bool> GroupNameDoesNotExistAsync(string groupName, long? parentGroupId, CancellationToken cancellationToken, long? groupIdToExclude)
            {
                using var apiClient = apiClientFactory.CreateClient(baseAddressProvider, cookieProvider);

                // Null ids become the literal null in the filter, so "ParentGroupId eq null"
                // matches root groups and "GroupId ne null" excludes no group.
                var parentGroupIdString = parentGroupId == null ? "null" : parentGroupId.ToString();
                var groupIdString = groupIdToExclude == null ? "null" : groupIdToExclude.ToString();
                // Single quotes are doubled, as OData string literals need, so Sales'East becomes
                // 'Sales''East'; a null name stays null and yields an empty literal.
                var escapedGroupName = groupName?.Replace("'", "''");

                // Name "Ops", parent 7 and no excluded id give "GroupId ne null and GroupName eq
                // 'Ops' and ParentGroupId eq 7"; the method returns true only when no group
                // matches.
                return !(await apiClient.GetGroupsAsync(null, null, null, $"GroupId ne {groupIdString} and GroupName eq '{escapedGroupName}' and ParentGroupId eq {parentGroupIdString}", null, null, null, null, cancellationToken)).Value.Any();
            }
        }
    }
}
