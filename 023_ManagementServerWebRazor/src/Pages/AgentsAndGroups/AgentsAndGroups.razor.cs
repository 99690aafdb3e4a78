/*
 * Shows agents and groups as one sortable, pageable tree and lets a user move items by dragging
 * rows. On first initialisation it asks the API for the top-level entries and, through
 * GetChildren, walks each group's children depth-first. The tree therefore arrives as a flat list
 * with every parent ahead of its children, and the tree list rebuilds the hierarchy from
 * AgentGroupId and ParentAgentGroupId. A row drop is checked by IsValidMoveAgentGroup, which also
 * fills the warning text, then saved through the API by OnRowDrop and mirrored in that list. The
 * render tree is built by hand, and flags shared by the handlers and BuildRenderTree (loader,
 * warning window, extra columns, page size) decide what the next render shows.
 */
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Humanizer;
using ManagementServer.Common.Extensions;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Razor.Extensions;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.FontIcons;
using AgentGroup = ManagementServer.Web.Common.Models.AgentGroup;

namespace ManagementServer.Web.Razor.Pages.AgentsAndGroups
{
    /// <summary>
    /// Only users meeting the CanViewAgentsAndGroups policy reach this page, served at
    /// /AgentsAndGroups; DisplayMessage and NavigationManager, used below but not declared here,
    /// come from the base class.
    /// </summary>
    [Authorize(Policy = "CanViewAgentsAndGroups")]
    [Route("/AgentsAndGroups")]
    public class AgentsAndGroups : BaseNotificationMessage
    {
        [Inject] IWebHostEnvironment webHostEnvironment { get; set; }
        /// <summary>
        /// Each API operation asks this factory for a fresh client built from the cascaded base
        /// address and cookie providers, and disposes it when that operation ends.
        /// </summary>
        [Inject] IApiClientFactory ApiClientFactory { get; set; }
        /// <summary>
        /// Turns a dragged agent row into the Agent model that UpdateAgentAsync takes.
        /// </summary>
        [Inject] AutoMapper.IMapper Mapper { get; set; }
        /// <summary>
        /// These three come from an ancestor component rather than from dependency injection;
        /// failures in loading and moving are handed to ErrorHandler instead of escaping to the
        /// renderer.
        /// </summary>
        [CascadingParameter] IErrorHandler ErrorHandler { get; set; }
        [CascadingParameter] IBaseAddressProvider BaseAddressProvider { get; set; }
        [CascadingParameter] ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Flat list of every agent and group, with parents ahead of their children as loaded; it
        /// is the tree list's Data, stays null until the first load finishes, and OnRowDrop edits
        /// it in place.
        /// </summary>
        private List<AgentGroup> agentAndGroups;

        /// <summary>
        /// Sent as the OData orderby for both the top-level query and each children query, so
        /// siblings come back ordered by name.
        /// </summary>
        private readonly string defaultSortColumn = nameof(AgentGroup.Name);

        /// <summary>
        /// Choices in the pager's page-size list; the null entry is the pager's option to show all
        /// rows. A new list is built on each read.
        /// </summary>
        private static List<int?> PageSizes
        {
            get
            {
                return new() { 5, 10, 25, null };
            }
        }

        /// <summary>
        /// Current page size, kept here because the tree list receives it one-way and reports
        /// changes through PageSizeChanged; it starts at 25, one of the PageSizes choices.
        /// </summary>
        private int pageSize = 25;

        /// <summary>
        /// Caption of the second toolbar button; ToggleColumnClick switches it between this and the
        /// reset text in step with areAdditionalColumnsVisible.
        /// </summary>
        string displayAllButtonText = "Display All Columns";
        /// <summary>
        /// Guards OnInitializedAsync so the tree is fetched only once per component instance.
        /// </summary>
        private bool isInitialDataLoadComplete = false;
        private bool showLoadingAnimation = false;
        /// <summary>
        /// The warning window shows whenever this is true; a failed drop check sets it and the
        /// window's Close action clears it through VisibleChanged.
        /// </summary>
        private bool warningWindowVisible = false;
        /// <summary>
        /// Text for the warning window, written by IsValidMoveAgentGroup just before it returns
        /// false.
        /// </summary>
        private string warningWindowContent = string.Empty;
        /// <summary>
        /// While false, six columns are hidden: backup size, file count, duration, last activity,
        /// operating system name and operating system type.
        /// </summary>
        bool areAdditionalColumnsVisible = false;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Each call hands the base class a key and a message text; they come before the
                // load, so a failing API call below does not stop them.
                DisplayMessage("NotifyAgentUpdatedSuccessfully", "Agent updated successfully.");

                DisplayMessage("NotifyGroupCreatedSuccessfully", "Group created successfully.");

                if (!isInitialDataLoadComplete)
                {
                    // Set before the awaited calls so the overlay can show while the tree is being
                    // fetched.
                    showLoadingAnimation = true;

                    areAdditionalColumnsVisible = false;

                    var data = new List<AgentGroup>();

                    // The client lives until OnInitializedAsync returns, so GetChildren can reuse
                    // it for every children request.
                    using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);

                    // Only entries whose ParentGroupId is null are top-level; their descendants
                    // are fetched below, one request per group that has children.
                    var agentAndGroupsOdataResult = await apiClient.GetAgentsAndGroupsAsync(filter: "ParentGroupId eq null", orderby: defaultSortColumn);

                    // Awaits each top-level subtree in turn, which keeps data in the order the API
                    // returned it.
                    foreach (var item in agentAndGroupsOdataResult.Value)
                    {
                        await GetChildren(apiClient, data, item);
                    }

                    // Assigned only after the whole walk, so the tree list never receives a
                    // half-built list.
                    agentAndGroups = data;

                    isInitialDataLoadComplete = true;

                    showLoadingAnimation = false;

                    // Requests a render through the dispatcher so the loaded rows appear and the
                    // loader disappears.
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (Exception exc)
            {
                // Any failure in the load, including one deep inside GetChildren, ends up here
                // with a single message.
                await ErrorHandler.ProcessErrorAsync($"Failed to get the agents and groups.", exc);
            }
        }

        /// <summary>
        /// Double-clicking a row opens the same kind of detail page that the View column links to.
        /// </summary>
        void OnRowDoubleClickHander(TreeListRowClickEventArgs args)
        {
            ViewAgentGroup(args.Item as AgentGroup);
        }

        /// <summary>
        /// Shows the loader and yields for 10 ms so the render after the handler's first await can
        /// paint it. It then flips the extra columns and the button caption, and the render after
        /// the handler completes shows the new columns without the loader.
        /// </summary>
        async Task ToggleColumnClick()
        {
            showLoadingAnimation = true;
            await Task.Delay(10);

            areAdditionalColumnsVisible = !areAdditionalColumnsVisible;

            if (showLoadingAnimation)
            {
                showLoadingAnimation = false;
            }

            if (areAdditionalColumnsVisible)
            {
                displayAllButtonText = "Reset Display Columns";
            }
            else
            {
                displayAllButtonText = "Display All Columns";
            }
        }

        /// <summary>
        /// Depth-first walk that appends item and then, for a group with children, each child
        /// subtree in API order. Example: root group A with children agent B and group C, where C
        /// holds agent D, yields A, B, C, D. Every group with HasChildren costs one sequential API
        /// call, and the recursion goes as deep as the tree.
        /// </summary>
        private async Task GetChildren(IApiClient apiClient, List<AgentGroup> data, AgentGroup item)
        {
            // The item goes in before its children, so the list ends up in pre-order.
            data.Add(item);

            if (item.HasChildren)
            {
                var oDataResult = await apiClient.GetAgentGroupChildrenAsync(item.GroupId.ToString(), orderby: defaultSortColumn);

                foreach (var groupChildren in oDataResult.Value)
                {
                    await GetChildren(apiClient, data, groupChildren);
                }
            }
        }

        /// <summary>
        /// Full reload to the group creation page; forceLoad true bypasses in-app routing.
        /// </summary>
        private void AddNewGroup()
        {
            NavigationManager.NavigateTo("./Groups/CreateGroup", true);
        }

        /// <summary>
        /// Decides whether a drop may proceed and, when it may not, leaves the reason in
        /// warningWindowContent for OnRowDrop to show. Dropping anything onto an agent is refused.
        /// A group dropped onto the group that is already its parent is refused, and so is an agent
        /// dropped onto the group it already belongs to. Example: an agent with GroupId 7 dropped
        /// on group 7 is refused, while on group 9 it is allowed.
        /// </summary>
        bool IsValidMoveAgentGroup(TreeListRowDropEventArgs<AgentGroup> args)
        {
            // A group's own parent is held in ParentGroupId, while an agent's containing group is
            // its GroupId, so the two branches compare different fields.
            if (args.Item.Type.Equals(Common.Models.AgentGroupType.Group))
            {
                if (args.DestinationItem.Type.Equals(Common.Models.AgentGroupType.Agent))
                {
                    warningWindowContent = "Invalid drop target.";

                    return false;
                }
                else
                {
                    // Drop target is the same
                    if (args.Item.ParentGroupId == args.DestinationItem.GroupId)
                    {
                        warningWindowContent = "Drop target is the same.";

                        return false;
                    }
                }
            }
            else
            {
                if (args.DestinationItem.Type.Equals(Common.Models.AgentGroupType.Agent))
                {
                    warningWindowContent = "Invalid drop target.";

                    return false;
                }
                else
                {
                    if (args.Item.GroupId == args.DestinationItem.GroupId)
                    {
                        warningWindowContent = "Drop target is the same.";

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the drop, saves the new parent through the API, and moves the row in the local
        /// list only after the save succeeds.
        /// </summary>
        private async Task OnRowDrop(TreeListRowDropEventArgs<AgentGroup> args)
        {
            if (!IsValidMoveAgentGroup(args))
            {
                // The warning window shows on the render that follows this handler.
                warningWindowVisible = true;

                return;
            }

            // One client serves the save and is disposed when the handler returns.
            using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
            // Both ids are captured before either is changed, so the catch block can put them
            // back.
            var parentGroupId = args.Item.ParentGroupId;
            var groupId = args.Item.GroupId;

            try
            {
                if (args.Item.Type.Equals(Common.Models.AgentGroupType.Group))
                {
                    // A group is moved by pointing its ParentGroupId at the destination group and
                    // sending the whole item, keyed by its GroupId.
                    args.Item.ParentGroupId = args.DestinationItem.GroupId;

                    await apiClient.UpdateAgentGroupAsync(args.Item.GroupId.ToString(), agentGroup: args.Item);
                }
                else
                {
                    // An agent is moved by setting its GroupId to the destination group; the row
                    // is then mapped to Agent and sent keyed by AgentId.
                    args.Item.GroupId = args.DestinationItem.GroupId;

                    var agent = Mapper.Map<Agent>(args.Item);

                    await apiClient.UpdateAgentAsync((long)args.Item.AgentId, agent: agent);
                }
            }
            catch (Exception exc)
            {
                // A refused move leaves the item with the ids of the place where it is still shown.
                args.Item.ParentGroupId = parentGroupId;
                args.Item.GroupId = groupId;
                await ErrorHandler.ProcessErrorAsync("Failed to move the agent or group.", exc);

                // Returning here leaves the local list unchanged after a failed save.
                return;
            }

            // The tree list places rows by ParentAgentGroupId, so the item is removed, given the
            // destination's AgentGroupId as its parent and appended, which makes it appear under
            // its new parent; it becomes the last entry in the flat list.
            agentAndGroups.Remove(args.Item);

            args.Item.ParentAgentGroupId = args.DestinationItem.AgentGroupId;

            agentAndGroups.Add(args.Item);
        }

        private void ViewAgentGroup(AgentGroup agentGroup)
        {
            // Agents open their details page by AgentId and groups open their page by GroupId,
            // each with a full reload; any other type does nothing.
            if (agentGroup.Type.Equals(Common.Models.AgentGroupType.Agent))
            {
                NavigationManager.NavigateTo(String.Concat("./Agents/Details/", agentGroup.AgentId.ToString()), true);
            }
            else if (agentGroup.Type.Equals(Common.Models.AgentGroupType.Group))
            {
                NavigationManager.NavigateTo(String.Concat("./Groups/", agentGroup.GroupId.ToString()), true);
            }
        }

        /// <summary>
        /// Stores the pager's choice so the next render passes it back as PageSize instead of 25.
        /// </summary>
        private void PageSizeChangedHandler(int newPageSize)
        {
            pageSize = newPageSize;
        }

        /// <summary>
        /// Hand-written render tree. Blazor diffs by these sequence numbers, so each call site must
        /// keep its own fixed number, and every Open call must be matched by a Close in the same
        /// builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Agents And Groups");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(breadcrumbsBuilder =>
            {
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(6);
                breadcrumbsBuilder.AddAttribute(7, "Title", "Agents And Groups");
                breadcrumbsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Outer BlazorBody div, closed at the very end together with the TreeList div.
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "id", "BlazorBody");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "id", "TreeList");
            // The relative positioning lets the loader container overlay just this area.
            builder.AddAttribute(15, "style", "position: relative; width: 100%; height: 100%;");

            builder.OpenComponent<TelerikLoaderContainer>(17);
            builder.AddAttribute(18, "OverlayThemeColor", "light");
            builder.AddAttribute(19, "Visible", showLoadingAnimation);
            builder.AddAttribute(20, "Text", (string)null);
            builder.AddAttribute(21, "Class", "initial-data-loader");
            builder.AddAttribute(22, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(24);
                loaderBuilder.AddAttribute(25, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(26, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Modal warning for refused drops; VisibleChanged writes back into
            // warningWindowVisible, so closing it with the Close action also keeps it hidden on
            // later renders.
            builder.OpenComponent<TelerikWindow>(29);
            builder.AddAttribute(30, "Modal", true);
            builder.AddAttribute(31, "Visible", warningWindowVisible);
            builder.AddAttribute(32, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (Action<bool>)(value => warningWindowVisible = value)));
            builder.AddAttribute(33, "WindowActions", (RenderFragment)(actionsBuilder =>
            {
                actionsBuilder.OpenComponent<WindowAction>(35);
                actionsBuilder.AddAttribute(36, "Name", "Close");
                actionsBuilder.CloseComponent();
            }));
            builder.AddAttribute(38, "WindowTitle", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddMarkupContent(39, "Warning");
            }));
            builder.AddAttribute(40, "WindowContent", (RenderFragment)(contentBuilder =>
            {
                // Shows whatever IsValidMoveAgentGroup last wrote.
                contentBuilder.AddContent(42, warningWindowContent);
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(45, "<h2>Agents and Groups</h2>");

            builder.OpenComponent<TelerikTreeList<AgentGroup>>(46);
            // Data is flat; IdField and ParentIdField tell the tree list to nest each row under
            // the row whose AgentGroupId equals its ParentAgentGroupId, which is why OnRowDrop
            // changes ParentAgentGroupId.
            builder.AddAttribute(47, "Data", agentAndGroups);
            builder.AddAttribute(48, "IdField", "AgentGroupId");
            builder.AddAttribute(49, "ParentIdField", "ParentAgentGroupId");
            builder.AddAttribute(50, "Pageable", true);
            builder.AddAttribute(51, "PageSize", pageSize);
            builder.AddAttribute(52, "PageSizeChanged", EventCallback.Factory.Create<int>(this, PageSizeChangedHandler));
            builder.AddAttribute(53, "Sortable", true);
            builder.AddAttribute(54, "Reorderable", true);
            builder.AddAttribute(55, "EditMode", TreeListEditMode.None);
            builder.AddAttribute(56, "FilterMode", TreeListFilterMode.FilterMenu);
            builder.AddAttribute(57, "SelectionMode", TreeListSelectionMode.None);
            builder.AddAttribute(58, "Resizable", true);
            // Row dragging raises OnRowDrop, wired below, while editing and selection stay turned
            // off.
            builder.AddAttribute(59, "RowDraggable", true);
            builder.AddAttribute(60, "ShowColumnMenu", false);
            builder.AddAttribute(61, "Navigable", true);
            builder.AddAttribute(62, "OnRowDoubleClick", EventCallback.Factory.Create<TreeListRowClickEventArgs>(this, OnRowDoubleClickHander));
            builder.AddAttribute(63, "OnRowDrop", EventCallback.Factory.Create<TreeListRowDropEventArgs<AgentGroup>>(this, OnRowDrop));
            builder.AddAttribute(64, "TreeListSettings", (RenderFragment)(settingsBuilder =>
            {
                settingsBuilder.OpenComponent<TreeListPagerSettings>(66);
                settingsBuilder.AddAttribute(67, "InputType", PagerInputType.Input);
                settingsBuilder.AddAttribute(68, "PageSizes", PageSizes);
                settingsBuilder.CloseComponent();
            }));
            // Two buttons: one navigates to group creation, the other toggles the extra columns
            // and shows displayAllButtonText.
            builder.AddAttribute(70, "TreeListToolBarTemplate", (RenderFragment)(toolBarBuilder =>
            {
                toolBarBuilder.OpenComponent<TreeListCommandButton>(72);
                toolBarBuilder.AddAttribute(73, "Icon", FontIcon.Plus);
                toolBarBuilder.AddAttribute(74, "OnClick", EventCallback.Factory.Create<TreeListCommandEventArgs>(this, AddNewGroup));
                toolBarBuilder.AddAttribute(75, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(76, "Add new group");
                }));
                toolBarBuilder.CloseComponent();

                toolBarBuilder.OpenComponent<TreeListCommandButton>(78);
                toolBarBuilder.AddAttribute(79, "OnClick", EventCallback.Factory.Create<TreeListCommandEventArgs>(this, ToggleColumnClick));
                toolBarBuilder.AddAttribute(80, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(81, displayAllButtonText);
                }));
                toolBarBuilder.CloseComponent();
            }));
            builder.AddAttribute(83, "TreeListColumns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<TreeListColumn>(85);
                columnsBuilder.AddAttribute(86, "Field", "Name");
                columnsBuilder.AddAttribute(87, "Title", "Name");
                columnsBuilder.AddAttribute(88, "Width", "250px");
                columnsBuilder.AddAttribute(89, "Expandable", true);
                columnsBuilder.AddAttribute(90, "Template", (RenderFragment<object>)(context => templateBuilder =>
                {
                    // Each column template casts the row context to AgentGroup; this icon uses one
                    // class for agents and a folder icon for any other type.
                    var item = context as AgentGroup;

                    templateBuilder.OpenElement(93, "span");
                    templateBuilder.AddAttribute(94, "class", "k-icon k-font-icon " + (item.Type == Common.Models.AgentGroupType.Agent ? "k-i-toggle-full-screen-mode" : "k-icon k-font-icon k-i-folder-open"));
                    templateBuilder.CloseElement();
                    templateBuilder.AddContent(96, item.Name);
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(99);
                columnsBuilder.AddAttribute(100, "Field", "Description");
                columnsBuilder.AddAttribute(101, "Width", "250px");
                columnsBuilder.AddAttribute(102, "Title", "Description");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(104);
                columnsBuilder.AddAttribute(105, "Field", "Connected");
                columnsBuilder.AddAttribute(106, "Width", "120px");
                columnsBuilder.AddAttribute(107, "Title", "Connected");
                columnsBuilder.AddAttribute(108, "Template", (RenderFragment<object>)(context => templateBuilder =>
                {
                    var item = context as AgentGroup;

                    // Group rows leave the cell empty; agents get a green or gray dot with a
                    // tooltip.
                    if (item.Type == Common.Models.AgentGroupType.Agent)
                    {
                        if (item.Connected)
                        {
                            templateBuilder.AddMarkupContent(110, "<span title=\"Connected\" class=\"k-icon k-font-icon k-i-circle\" style=\"color: green; font-size: 32px;\"></span>");
                        }
                        else
                        {
                            templateBuilder.AddMarkupContent(111, "<span title=\"Disconnected\" class=\"k-icon k-font-icon k-i-circle\" style=\"color: gray; font-size: 32px;\"></span>");
                        }
                    }
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(114);
                columnsBuilder.AddAttribute(115, "Field", "LastBackupDate");
                columnsBuilder.AddAttribute(116, "Width", "180px");
                columnsBuilder.AddAttribute(117, "Title", "Last Backup Date");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(119);
                columnsBuilder.AddAttribute(120, "Field", "LastBackupStatus");
                columnsBuilder.AddAttribute(121, "Width", "180px");
                columnsBuilder.AddAttribute(122, "Title", "Last Backup Status");
                columnsBuilder.AddAttribute(123, "Template", (RenderFragment<object>)(context => templateBuilder =>
                {
                    var item = context as AgentGroup;

                    // Only agents with a status get a dot; codes 0 to 4 map to Started, Completed,
                    // Failed, Stopped and Completed with warning(s), and any other code renders
                    // nothing.
                    if (item.Type == Common.Models.AgentGroupType.Agent && item.LastBackupStatus.HasValue)
                    {
                        switch (item.LastBackupStatus.Value)
                        {
                            case 0:
                                templateBuilder.AddMarkupContent(125, "<span title=\"Started\" class=\"k-icon k-font-icon k-i-circle\" style=\"color: blue; font-size: 32px;\"></span>");
                                break;
                            case 1:
                                templateBuilder.AddMarkupContent(126, "<span title=\"Completed\" class=\"k-icon k-font-icon k-i-circle\" style=\"color: green; font-size: 32px;\"></span>");
                                break;
                            case 2:
                                templateBuilder.AddMarkupContent(127, "<span title=\"Failed\" class=\"k-icon k-font-icon k-i-circle\" style=\"color: red; font-size: 32px;\"></span>");
                                break;
                            case 3:
                                templateBuilder.AddMarkupContent(128, "<span title=\"Stopped\" class=\"k-icon k-font-icon k-i-circle\" style=\"color: black; font-size: 32px;\"></span>");
                                break;
                            case 4:
                                templateBuilder.AddMarkupContent(129, "<span title=\"Completed with warning(s)\" class=\"k-icon k-font-icon k-i-circle\" style=\"color: yellow; font-size: 32px;\"></span>");
                                break;
                        }
                    }
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(132);
                columnsBuilder.AddAttribute(133, "Field", "XspUsername");
                columnsBuilder.AddAttribute(134, "Width", "180px");
                columnsBuilder.AddAttribute(135, "Title", "xSP Username");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(137);
                columnsBuilder.AddAttribute(138, "Field", "BackupClientVersionNumber");
                columnsBuilder.AddAttribute(139, "Width", "180px");
                columnsBuilder.AddAttribute(140, "Title", "Version");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(142);
                columnsBuilder.AddAttribute(143, "Field", "LastBackupSizeInBytes");
                columnsBuilder.AddAttribute(144, "Width", "180px");
                columnsBuilder.AddAttribute(145, "Title", "Last Backup Size");
                // Visible follows areAdditionalColumnsVisible, so this column appears only after
                // the toggle button is pressed.
                columnsBuilder.AddAttribute(146, "Visible", areAdditionalColumnsVisible);
                columnsBuilder.AddAttribute(147, "Template", (RenderFragment<object>)(context => templateBuilder =>
                {
                    var item = context as AgentGroup;
                    var size = string.Empty;

                    // Group rows and agents without a size show an empty cell; otherwise the byte
                    // count is formatted by ToReadableBytes, given Bytes as the type argument.
                    if (item.Type == Common.Models.AgentGroupType.Agent && item.LastBackupSizeInBytes.HasValue)
                    {
                        size = item.LastBackupSizeInBytes.ToReadableBytes(ManagementServer.Common.FileSizeType.Bytes);
                    }

                    templateBuilder.AddContent(150, size);
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(153);
                columnsBuilder.AddAttribute(154, "Field", "LastBackupNumberOfFiles");
                columnsBuilder.AddAttribute(155, "Width", "200px");
                columnsBuilder.AddAttribute(156, "Title", "Last Backup Number of Files");
                columnsBuilder.AddAttribute(157, "Visible", areAdditionalColumnsVisible);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(159);
                columnsBuilder.AddAttribute(160, "Field", "LastBackupDurationInSeconds");
                columnsBuilder.AddAttribute(161, "Width", "200px");
                columnsBuilder.AddAttribute(162, "Title", "Last Backup Duration");
                columnsBuilder.AddAttribute(163, "Visible", areAdditionalColumnsVisible);
                columnsBuilder.AddAttribute(164, "Template", (RenderFragment<object>)(context => templateBuilder =>
                {
                    var item = context as AgentGroup;
                    var duration = string.Empty;

                    if (item.Type == Common.Models.AgentGroupType.Agent && item.LastBackupDurationInSeconds.HasValue)
                    {
                        // Seconds become a TimeSpan, which Humanizer turns into words; for
                        // example, 3600 gives "1 hour".
                        duration = TimeSpan.FromSeconds((double)item.LastBackupDurationInSeconds.Value).Humanize();
                    }

                    templateBuilder.AddContent(167, duration);
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(170);
                columnsBuilder.AddAttribute(171, "Field", "LastNote");
                columnsBuilder.AddAttribute(172, "Width", "180px");
                columnsBuilder.AddAttribute(173, "Title", "Last Note");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(175);
                columnsBuilder.AddAttribute(176, "Field", "LastActivityDate");
                columnsBuilder.AddAttribute(177, "Width", "180px");
                columnsBuilder.AddAttribute(178, "Title", "Last Activity Date");
                columnsBuilder.AddAttribute(179, "Visible", areAdditionalColumnsVisible);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(181);
                columnsBuilder.AddAttribute(182, "Field", "OperatingSystem.Name");
                columnsBuilder.AddAttribute(183, "Title", "Operating System Name");
                columnsBuilder.AddAttribute(184, "Width", "220px");
                columnsBuilder.AddAttribute(185, "Visible", areAdditionalColumnsVisible);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(187);
                columnsBuilder.AddAttribute(188, "Field", "OperatingSystem.Type");
                columnsBuilder.AddAttribute(189, "Title", "Operating System Type");
                columnsBuilder.AddAttribute(190, "Width", "200px");
                columnsBuilder.AddAttribute(191, "Visible", areAdditionalColumnsVisible);
                columnsBuilder.AddAttribute(192, "Template", (RenderFragment<object>)(context => templateBuilder =>
                {
                    var item = context as AgentGroup;
                    var operatingSystemType = string.Empty;

                    if (item.Type == Common.Models.AgentGroupType.Agent && item.OperatingSystem != null)
                    {
                        // Empty for groups, for agents without operating system data and for an
                        // unset type; otherwise the enum value's display name is shown.
                        operatingSystemType = item.OperatingSystem.Type.HasValue ? item.OperatingSystem.Type.Value.GetDisplayName() : string.Empty;
                    }

                    templateBuilder.AddContent(195, operatingSystemType);
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<TreeListColumn>(198);
                columnsBuilder.AddAttribute(199, "Width", "120px");
                // Untitled column holding a View link; unlike the double-click path it is a plain
                // anchor, so following it is ordinary browser navigation.
                columnsBuilder.AddAttribute(200, "Template", (RenderFragment<object>)(context => templateBuilder =>
                {
                    var url = string.Empty;
                    var item = context as AgentGroup;

                    if (item.Type == Common.Models.AgentGroupType.Agent)
                    {
                        url = String.Concat("Agents/Details/", item.AgentId.ToString());
                    }

                    if (item.Type == Common.Models.AgentGroupType.Group)
                    {
                        url = String.Concat("Groups/", item.GroupId.ToString());
                    }

                    // The relative path is made absolute through BaseAddressProvider and passed
                    // through GetUrlWithQueryString with a null query argument before it becomes
                    // the href; a type that is neither agent nor group reaches this step with an
                    // empty path.
                    url = NavigationManager.GetUrlWithQueryString(BaseAddressProvider.ToAbsoluteUri(url), null);

                    templateBuilder.OpenElement(202, "a");
                    templateBuilder.AddAttribute(203, "id", "View");
                    templateBuilder.AddAttribute(204, "class", "k-button k-button-solid k-rounded-md k-button-rectangle k-button-md k-button-solid-base");
                    templateBuilder.AddAttribute(205, "href", url);
                    templateBuilder.AddMarkupContent(206, "<span class=\"k-button-icon k-icon k-font-icon k-i-eye\"></span>View");
                    templateBuilder.CloseElement();
                }));
                columnsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
