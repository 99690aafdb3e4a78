/*
 * Shows a read-only details page for one group, routed by its numeric id and guarded by an
 * authorization policy. On initialization it reads the user's permissions, builds a select string
 * that asks for users only when the user may see them, and fetches the group. It loads the group
 * hierarchy only when the group has a parent. These results fill fields that the hand-built render
 * tree reads: title, breadcrumbs, a loading overlay, a five-tab strip and Edit/Delete buttons that
 * navigate to separate pages. Tab and pager events update fields, and the component re-renders
 * when their callbacks run.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using FluentValidation;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Components.EventArgs;
using ManagementServer.Web.Razor.Helpers;
using ManagementServer.Web.Razor.Pages.Groups.Components;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using ManagementServer.Web.Razor.Models.Users;
using Telerik.Blazor.Components;
using Telerik.DataSource;
using Telerik.DataSource.Extensions;
using Telerik.FontIcons;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor;

namespace ManagementServer.Web.Razor.Pages.Groups
{
    /// <summary>
    /// The ":long" route constraint means a non-numeric id never reaches this page.
    /// </summary>
    [Authorize(Policy = "CanViewAgentsAndGroups")]
    [Route("/Groups/{GroupId:long}")]
    public class GroupDetails : ComponentBase
    {
        #region Properties

        /// <summary>
        /// Bound from the route; used for the fetch, the Edit/Delete URLs and every child tab that
        /// loads its own data.
        /// </summary>
        [Parameter]
        public long GroupId { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Awaited once in OnInitializedAsync, so the permission flags are not refreshed while the
        /// page stays open.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        /// <summary>
        /// Receives any exception thrown while loading; the page then still renders with whatever
        /// state it had.
        /// </summary>
        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        /// <summary>
        /// Used both to create the API client and to build the absolute breadcrumb URI.
        /// </summary>
        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Key 2 is Notes, the same index OnTabIndexChanging uses to hide the Edit button, so
        /// reordering entries or tabs means keeping both in step.
        /// </summary>
        private readonly Dictionary<int, string> tabs = new()
        {
            {0, "Group"},
            {1, "Users"},
            {2, "Notes"},
            {3, "BackupClientSetupInstallers"},
            {4, "SoftwarePublisherCertificates"},
        };

        /// <summary>
        /// Stays empty for root groups, because the hierarchy is fetched only when ParentGroupId
        /// has a value. The dropdown that shows it is also rendered only for non-root groups.
        /// </summary>
        private readonly List<TreeListItem> groups = new();
        /// <summary>
        /// Filled from the fetched model and handed as the same list instance to the installer tab
        /// as its SelectedItems.
        /// </summary>
        private readonly List<BackupClientSetupInstaller> backupClientSetupInstallers = new();

        /// <summary>
        /// Set only after every fetch succeeds, so a failed load never renders the parent-group
        /// section.
        /// </summary>
        private bool isDataLoaded;

        #endregion Fields

        #region Page Events

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Permissions
                var user = new AuthenticatedUser((await AuthenticationState).User);
                // Drives the Enabled state of both the Edit and Delete buttons.
                canEdit = user.CanEditGroups;
                // Keeps the Users tab disabled when the users were never requested below.
                disableUsersTab = !user.CanViewUsers;

                // Fetch records
                var selectFields = new List<string>() { "BackupClientSetupInstallers($select=BackupClientSetupInstallerId,Name)" };
                if (user.CanViewUsers)
                {
                    selectFields.Add("Users($select=UserName,EmailAddress,Description)");
                }
                var selectString = string.Join(',', selectFields);
                // The using declaration disposes the client when the method's try block ends,
                // after both API calls have finished.
                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                model = await apiClient.GetGroupDetailsAsync(GroupId, null, null, selectString);

                // A null ParentGroupId marks the root. The check box and the choice between
                // showing or hiding the parent dropdown both read this flag.
                isRootGroup = model.ParentGroupId == null;

                if (model.ParentGroupId.HasValue)
                {
                    groups.AddRange(await apiClient.GetGroupHierarchyAsync());
                }

                // Assigned before isDataLoaded, so if this throws the flag stays false.
                backupClientSetupInstallers.AddRange(model.BackupClientSetupInstallers);

                isDataLoaded = true;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so initialization continues to the finally block
                // and the base call.
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // Runs on success and failure alike, so the spinner overlay never stays up after
                // loading ends.
                showLoading = false;
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        #endregion Page Events

        #region UI Event Handling

        private void OnEdit()
        {
            // forceLoad makes a full browser load of the edit page instead of in-app routing; the
            // relative path resolves against the document base URI.
            NavigationManager.NavigateTo($"./Groups/Edit/{GroupId}", forceLoad: true);
        }

        private void OnDelete()
        {
            NavigationManager.NavigateTo($"./Groups/Delete/{GroupId}", forceLoad: true);
        }

        private void OnTabIndexChanging(TabIndexChangeEventArgs args)
        {
            // Hides Edit only on the Notes tab (index 2) and shows it on every other tab. Delete
            // is not affected.
            showEditButton = args.NewTabIndex != 2;
        }

        private void UsersPageSizeChangedHandler(int newPageSize)
        {
            // Stored so each re-render passes the chosen size back to the grid instead of
            // resetting it to the default.
            usersPageSize = newPageSize;
        }

        #endregion UI Event Handling

        #region Rendering

        /// <summary>
        /// The sequence numbers are fixed constants, unique within each builder frame, so Blazor's
        /// diff can match frames between renders. Keep them constant when editing, even where they
        /// leave gaps.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            // model starts as an empty Group, so before loading finishes the title, breadcrumb and
            // heading show its default name.
            builder.AddAttribute(1, "Value", model?.GroupName);
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(crumbs =>
            {
                crumbs.OpenComponent<Breadcrumb>(6);
                crumbs.AddAttribute(7, "Uri", BaseAddressProvider.ToAbsoluteUri("AgentsAndGroups"));
                crumbs.AddAttribute(8, "Title", "Agents and Groups");
                crumbs.CloseComponent();
                crumbs.OpenComponent<Breadcrumb>(10);
                crumbs.AddAttribute(11, "Title", model?.GroupName);
                crumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(14, "h3");
            builder.AddContent(15, model?.GroupName);
            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "id", "BlazorBody");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "style", "position: relative; width: 100%; height: 100%;");

            builder.OpenComponent<TelerikLoaderContainer>(23);
            builder.AddAttribute(24, "OverlayThemeColor", "light");
            // Bound to showLoading, which starts true and is cleared in OnInitializedAsync's
            // finally block.
            builder.AddAttribute(25, "Visible", showLoading);
            builder.AddAttribute(26, "Text", (string)null);
            builder.AddAttribute(27, "Class", "initial-data-loader");
            builder.AddAttribute(28, "Template", (RenderFragment)(loader =>
            {
                loader.OpenComponent<TelerikLoader>(30);
                loader.AddAttribute(31, "Type", LoaderType.InfiniteSpinner);
                loader.AddAttribute(32, "Size", "lg");
                loader.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<CustomTabStrip>(35);
            builder.AddAttribute(36, "Tabs", tabs);
            builder.AddAttribute(37, "PersistTabContent", true);
            builder.AddAttribute(38, "TabIndexChanging", EventCallback.Factory.Create<TabIndexChangeEventArgs>(this, OnTabIndexChanging));
            builder.AddAttribute(39, "ChildContent", (RenderFragment)(tabStrip =>
            {
                tabStrip.OpenComponent<TabStripTab>(41);
                tabStrip.AddAttribute(42, "Title", "Group");
                tabStrip.AddAttribute(43, "ChildContent", (RenderFragment)RenderGroupTab);
                tabStrip.CloseComponent();

                tabStrip.OpenComponent<TabStripTab>(91);
                tabStrip.AddAttribute(92, "Title", "Users");
                // Disabled when the user cannot view users, matching the select string that then
                // omits Users.
                tabStrip.AddAttribute(93, "Disabled", disableUsersTab);
                tabStrip.AddAttribute(94, "ChildContent", (RenderFragment)RenderUsersTab);
                tabStrip.CloseComponent();

                tabStrip.OpenComponent<TabStripTab>(142);
                tabStrip.AddAttribute(143, "Title", "Notes");
                tabStrip.AddAttribute(144, "ChildContent", (RenderFragment)(tab =>
                {
                    tab.OpenElement(146, "div");
                    tab.AddAttribute(147, "id", "NotesTabContent");
                    tab.OpenComponent<ViewGroupNotes>(149);
                    tab.AddAttribute(150, "GroupId", GroupId);
                    tab.CloseComponent();
                    tab.CloseElement();
                }));
                tabStrip.CloseComponent();

                tabStrip.OpenComponent<TabStripTab>(154);
                tabStrip.AddAttribute(155, "Title", "Backup Client Setup Installers");
                tabStrip.AddAttribute(156, "ChildContent", (RenderFragment)(tab =>
                {
                    tab.OpenElement(158, "div");
                    tab.AddAttribute(159, "id", "BackupClientSetupInstallersTabContent");
                    tab.OpenComponent<ViewBackupClientSetupInstallers>(161);
                    tab.AddAttribute(162, "GroupId", GroupId);
                    // The cast only types the attribute; the child receives the same list that
                    // OnInitializedAsync filled.
                    tab.AddAttribute(163, "SelectedItems", (IEnumerable<BackupClientSetupInstaller>)backupClientSetupInstallers);
                    tab.CloseComponent();
                    tab.CloseElement();
                }));
                tabStrip.CloseComponent();

                tabStrip.OpenComponent<TabStripTab>(167);
                tabStrip.AddAttribute(168, "Title", "Software Publisher Certificates");
                tabStrip.AddAttribute(169, "ChildContent", (RenderFragment)(tab =>
                {
                    tab.OpenElement(171, "div");
                    tab.AddAttribute(172, "id", "SoftwarePublisherCertificatesTabContent");
                    tab.OpenComponent<ViewSoftwarePublisherCertificates>(174);
                    tab.AddAttribute(175, "GroupId", GroupId);
                    tab.CloseComponent();
                    tab.CloseElement();
                }));
                tabStrip.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(179, "<br>");

            // Only the Edit button depends on the active tab. Delete is always rendered.
            if (showEditButton)
            {
                builder.OpenComponent<TelerikButton>(181);
                builder.AddAttribute(182, "Id", "Edit");
                builder.AddAttribute(183, "Icon", FontIcon.Pencil);
                builder.AddAttribute(184, "ButtonType", ButtonType.Button);
                builder.AddAttribute(185, "ThemeColor", "primary");
                builder.AddAttribute(186, "Enabled", canEdit);
                builder.AddAttribute(187, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnEdit));
                builder.AddAttribute(188, "ChildContent", (RenderFragment)(content => content.AddContent(189, "Edit")));
                builder.CloseComponent();
            }

            builder.OpenComponent<TelerikButton>(192);
            builder.AddAttribute(193, "Id", "Delete");
            builder.AddAttribute(194, "Icon", FontIcon.Trash);
            builder.AddAttribute(195, "ButtonType", ButtonType.Button);
            builder.AddAttribute(196, "ThemeColor", "error");
            // Delete shares canEdit with Edit, so without the edit permission both are shown but
            // disabled.
            builder.AddAttribute(197, "Enabled", canEdit);
            builder.AddAttribute(198, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDelete));
            builder.AddAttribute(199, "ChildContent", (RenderFragment)(content => content.AddContent(200, "Delete")));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Name and Description are always shown but disabled. The parent-group item is added only
        /// once isDataLoaded is true, so a failed or unfinished load never shows the hierarchy
        /// controls.
        /// </summary>
        private void RenderGroupTab(RenderTreeBuilder tab)
        {
            tab.OpenComponent<TelerikForm>(45);
            tab.AddAttribute(46, "Model", (object)model);
            tab.AddAttribute(47, "FormItems", (RenderFragment)(items =>
            {
                items.OpenComponent<FormItem>(49);
                items.AddAttribute(50, "Id", "GroupName");
                items.AddAttribute(51, "Field", "GroupName");
                items.AddAttribute(52, "LabelText", "Name");
                items.AddAttribute(53, "Enabled", false);
                items.CloseComponent();

                items.OpenComponent<FormItem>(55);
                items.AddAttribute(56, "Id", "Description");
                items.AddAttribute(57, "Field", "Description");
                items.AddAttribute(58, "Enabled", false);
                items.CloseComponent();

                if (isDataLoaded)
                {
                    items.OpenComponent<FormItem>(61);
                    items.AddAttribute(62, "Field", "ParentGroupId");
                    items.AddAttribute(63, "Template", (RenderFragment)RenderParentGroup);
                    items.CloseComponent();
                }
            }));
            // Passing an empty FormButtons fragment replaces the form's default buttons, so this
            // read-only form shows no submit button.
            tab.AddAttribute(88, "FormButtons", (RenderFragment)(buttons => { }));
            tab.CloseComponent();
        }

        /// <summary>
        /// Renders a disabled root-group check box and, for non-root groups, a disabled dropdown
        /// whose selection is the model's ParentGroupId.
        /// </summary>
        private void RenderParentGroup(RenderTreeBuilder item)
        {
            item.OpenElement(65, "label");
            item.AddAttribute(66, "class", "k-checkbox-label");
            item.OpenComponent<TelerikCheckBox<bool>>(68);
            item.AddAttribute(69, "Id", "IsRootGroup");
            item.AddAttribute(70, "Enabled", false);
            item.AddAttribute(71, "Value", isRootGroup);
            // ValueChanged and ValueExpression give the check box the usual two-way binding shape.
            // Because it is disabled, isRootGroup in practice comes only from OnInitializedAsync.
            item.AddAttribute(72, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => isRootGroup = value));
            item.AddAttribute(73, "ValueExpression", (Expression<Func<bool>>)(() => isRootGroup));
            item.CloseComponent();
            item.AddContent(74, "Is root group");
            item.CloseElement();
            item.AddMarkupContent(75, "<br>\r\n<br>");

            // Root groups skip the dropdown entirely, which is why groups can stay empty for them.
            if (!isRootGroup)
            {
                item.AddMarkupContent(77, "<label for=\"ParentGroup\">Parent Group</label>");
                item.OpenComponent<DropDownTreeList>(78);
                item.AddAttribute(79, "Id", "ParentGroup");
                item.AddAttribute(80, "TreeData", (IEnumerable<TreeListItem>)groups);
                item.AddAttribute(81, "Enabled", false);
                // Selects the parent inside groups, the hierarchy loaded only for non-root groups.
                item.AddAttribute(82, "SelectedItemId", model.ParentGroupId);
                item.AddAttribute(83, "SelectedItemIdChanged", EventCallback.Factory.Create<long?>(this, value => model.ParentGroupId = value));
                item.CloseComponent();
            }
        }

        /// <summary>
        /// Builds a grid of the users allowed to manage this group. Paging, sorting, filtering and
        /// column menus all work on the in-memory model.Users collection.
        /// </summary>
        private void RenderUsersTab(RenderTreeBuilder tab)
        {
            tab.OpenElement(96, "div");
            tab.AddAttribute(97, "id", "UsersTabContent");
            tab.AddMarkupContent(99, "<em>The users authorized to manage this group.</em>\r\n<br>\r\n<br>");

            tab.OpenComponent<TelerikGrid<User>>(100);
            tab.AddAttribute(101, "Pageable", true);
            tab.AddAttribute(102, "Sortable", true);
            tab.AddAttribute(103, "Resizable", true);
            tab.AddAttribute(104, "Reorderable", true);
            tab.AddAttribute(105, "FilterMode", GridFilterMode.FilterMenu);
            tab.AddAttribute(106, "ShowColumnMenu", true);
            tab.AddAttribute(107, "PageSize", usersPageSize);
            tab.AddAttribute(108, "PageSizeChanged", EventCallback.Factory.Create<int>(this, UsersPageSizeChangedHandler));
            tab.AddAttribute(109, "Navigable", true);
            // model.Users is filled only when the select string included Users, which matches when
            // this tab is enabled.
            tab.AddAttribute(110, "Data", model.Users);
            tab.AddAttribute(111, "Class", "usersGrid");
            tab.AddAttribute(112, "GridSettings", (RenderFragment)(settings =>
            {
                settings.OpenComponent<GridPagerSettings>(114);
                settings.AddAttribute(115, "InputType", PagerInputType.Input);
                // The null entry adds an option for showing all rows. 10, the starting
                // usersPageSize, is one of the listed sizes.
                settings.AddAttribute(116, "PageSizes", new List<int?> { 5, 10, 25, null });
                settings.AddAttribute(117, "ButtonCount", 5);
                settings.CloseComponent();
            }));
            tab.AddAttribute(119, "GridColumns", (RenderFragment)(columns =>
            {
                // Each call uses five sequence numbers, from start to start+4. Starting values
                // 121, 127 and 133 therefore never overlap: the first uses 121–125 and the next
                // begins at 127.
                AddUserColumn(columns, 121, "User name", "UserName");
                AddUserColumn(columns, 127, "Email address", "EmailAddress");
                AddUserColumn(columns, 133, "Description", "Description");
            }));
            tab.CloseComponent();

            tab.CloseElement();
        }

        private static void AddUserColumn(RenderTreeBuilder columns, int sequence, string title, string field)
        {
            columns.OpenComponent<GridColumn>(sequence);
            columns.AddAttribute(sequence + 1, "Title", title);
            columns.AddAttribute(sequence + 2, "Field", field);
            columns.AddAttribute(sequence + 3, "FilterOperators", FilterLogicOperators.FilterOperatorsWithoutEmptyOrNull);
            // The cast matches the parameter's nullable FilterOperator type; Contains becomes the
            // default filter in each column's filter menu.
            columns.AddAttribute(sequence + 4, "DefaultFilterOperator", (FilterOperator?)FilterOperator.Contains);
            columns.CloseComponent();
        }

        #endregion Rendering

        #region Control Properties

        /// <summary>
        /// Starts non-null so render code reading model before or without a successful load does
        /// not throw. This includes RenderUsersTab, which reads model.Users without a null check.
        /// </summary>
        private Group model = new();

        /// <summary>
        /// Derived once from ParentGroupId during initialization.
        /// </summary>
        private bool isRootGroup;

        private bool canEdit;

        /// <summary>
        /// True so the overlay covers the page until the first load attempt finishes.
        /// </summary>
        private bool showLoading = true;

        private bool disableUsersTab;

        private int usersPageSize = 10;

        /// <summary>
        /// Starts true because the first tab, Group, is not the Notes tab.
        /// </summary>
        private bool showEditButton = true;

        #endregion Control Properties
    }
}
