/*
 * Lists the storage servers in a grid and lets permitted users start creating a new one. On
 * initialization it reads the user's claims, fetches selected server fields once from the API,
 * maps them to view models and marks loading complete. The rendered page has a loader overlay, a
 * modal for choosing the server type and the grid. The modal's OK button either opens the S3
 * create page in place or fully reloads into the generic create page. The view model's DisplayType
 * string decides whether a row gets a detail grid, which View link it gets and whether an ObnoLor
 * server already exists.
 */
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.FontIcons;
using ManagementServer.Web.Razor.Mapping;
using ManagementServer.Web.ApiClient;
using AutoMapper;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Models.StorageServers;
using ManagementServer.Web.Razor.Pages.StorageServers.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Hosting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;
using ManagementServer.Web.Razor.Models.Users;
using Telerik.DataSource.Extensions;
using System.IO;

using StorageServerViewModel = ManagementServer.Web.Razor.Models.StorageServers.StorageServerViewModel;
using Policies = ManagementServer.Web.Common.Authorization.AuthorizationPolicyConstants;
namespace ManagementServer.Web.Razor.Pages.StorageServers
{
    /// <summary>
    /// Displays all <see cref="StorageServer"/>s.
    /// </summary>
    [Authorize(Policy = nameof(Policies.CanViewStorageServerDetails))]
    [Route("/StorageServers")]
    public class StorageServers : BaseNotificationMessage
    {
        /// <summary>
        /// Stays null until OnInitializedAsync assigns the mapped API result, so any render before
        /// that passes null to the grid's Data.
        /// </summary>
        private IEnumerable<StorageServerViewModel> storageServers;
        /// <summary>
        /// Copied once from the user's claims; it only enables or disables the toolbar's add
        /// button.
        /// </summary>
        private bool canEditStorageServers;
        /// <summary>
        /// Guards the fetch and drives the loader overlay. It is set only after a successful load,
        /// so a failed load leaves the overlay showing.
        /// </summary>
        private bool isInitialDataLoadComplete;
        /// <summary>
        /// Form model for the type-choice modal; OnSave reads its StorageServerType to pick the
        /// create page.
        /// </summary>
        private NewStorageServerModel newStorageServer;
        /// <summary>
        /// Set true by AddStorageServer and false by OnCancel; OnSave navigates away without
        /// clearing it.
        /// </summary>
        private bool newStorageServerWindowVisible;
        /// <summary>
        /// Set from the loaded list; AddStorageServer reads it.
        /// </summary>
        private bool isObnoLorStorageServerExist = false;

        [Parameter]
        public string ErrorContactUrl { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        /// <summary>
        /// Used to create the API client and to build the breadcrumb and View link URLs.
        /// </summary>
        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IMapper Mapper { get; set; }

        /// <summary>
        /// Awaited once during initialization to obtain the claims principal for permission checks.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        /// <summary>
        /// Passed with the base address provider to the client factory for each API client created
        /// here.
        /// </summary>
        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Sets permissions, notifications and the default form model, then loads the list. Any
        /// exception from these steps, including the API call, goes to the error handler instead of
        /// propagating.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The auth state is awaited first, so the permission flag is known before the rest
                // of the setup runs.
                var authenticatedUser = new AuthenticatedUser((await AuthenticationState).User);

                canEditStorageServers = authenticatedUser.CanEditStorageServers;

                // Both notification calls run before the fetch, so they are made even when the
                // load later fails.
                DisplayMessage("NotifyStorageServerCreatedSuccessfully", "Storage server added successfully.");
                DisplayMessage("NotifyStorageServerDeletedSuccessfully", "Storage server deleted successfully.");

                // The modal's dropdown preselects the S3 entry. OK without changing it matches
                // that same map entry in OnSave and opens the S3 create page.
                newStorageServer = new NewStorageServerModel
                {
                    StorageServerType = odataTypeToStorageServerTypeMap[typeof(AmazonS3CompatibleStorageServer)]
                };

                // The flag is never reset in this class, so the list is fetched at most once per
                // component instance.
                if (!isInitialDataLoadComplete)
                {
                    // Property paths with a type segment, joined by commas into a single select
                    // argument, for example "StorageServer.AmazonS3CompatibleStorageServer/Name".
                    // Only Url is requested for the ObnoLor type; the other type-specific paths
                    // name the S3 type.
                    var fieldsToInclude = new List<string>
                    {
                        nameof(StorageServer.StorageServerId),
                        $"StorageServer.{nameof(AmazonS3CompatibleStorageServer)}/{nameof(AmazonS3CompatibleStorageServer.Name)}",
                        $"StorageServer.{nameof(ObnoLorStorageServer)}/{nameof(ObnoLorStorageServer.Url)}",
                        $"StorageServer.{nameof(AmazonS3CompatibleStorageServer)}/{nameof(AmazonS3CompatibleStorageServer.Url)}",
                        $"StorageServer.{nameof(AmazonS3CompatibleStorageServer)}/{nameof(AmazonS3CompatibleStorageServer.UsedBytes)}",
                        $"StorageServer.{nameof(AmazonS3CompatibleStorageServer)}/{nameof(AmazonS3CompatibleStorageServer.UsedBytesLastCalculationCompleted)}",
                    };

                    // A new client is created per load and disposed by the using block once the
                    // call returns.
                    using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        // The response's Value collection is mapped as a whole into view models;
                        // DisplayType, used later for branching, comes from this mapping.
                        storageServers = Mapper.Map<IEnumerable<StorageServer>, IEnumerable<StorageServerViewModel>>((await apiClient.GetStorageServersAsync(select: string.Join(',', fieldsToInclude))).Value);
                    }

                    // This relies on the display strings produced by the mapping. If any listed
                    // server shows as ObnoLor, AddStorageServer skips the type-choice window and
                    // goes straight to the S3 create page.
                    isObnoLorStorageServerExist = storageServers.Any(x => x.DisplayType == "ObnoLor Storage Server");

                    // Reached only after mapping succeeds, which hides the loader on the next
                    // render.
                    isInitialDataLoadComplete = true;

                    // Requests a re-render through the renderer's dispatcher so the grid and the
                    // hidden loader appear.
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (Exception ex)
            {
                // The load flag stays false here, so the loader overlay stays visible beside
                // whatever the error handler shows.
                await ErrorHandler.ProcessErrorAsync("Failed to get the storage servers.", ex);
            }
        }

        /// <summary>
        /// Invoked by the grid toolbar's add button, which is enabled only for users allowed to
        /// edit.
        /// </summary>
        private void AddStorageServer()
        {
            // With no ObnoLor server present, the modal opens so the user can choose either type.
            if (isObnoLorStorageServerExist)
            {
                // Passing false for forceLoad keeps this as in-app navigation without a full page
                // reload.
                navManager.NavigateTo("./StorageServers/CreateAmazonS3CompatibleStorageServer", false);
            }
            else
            {
                newStorageServerWindowVisible = true;
            }
        }

        [Inject]
        private OdataTypeToStorageServerTypeMap odataTypeToStorageServerTypeMap { get; set; }
        [Inject]
        private NavigationManager navManager { get; set; }
        [Inject]
        private IWebHostEnvironment webHostEnvironment { get; set; }

        /// <summary>
        /// Runs only after the EditForm's data-annotation validation passes on submit.
        /// </summary>
        private void OnSave()
        {
            // Compares display strings from the same map that fills the dropdown, so the selected
            // value matches one entry exactly.
            if (newStorageServer.StorageServerType == odataTypeToStorageServerTypeMap[typeof(AmazonS3CompatibleStorageServer)])
            {
                navManager.NavigateTo("./StorageServers/CreateAmazonS3CompatibleStorageServer", false);
            }
            else
            {
                // Any other selection, such as the ObnoLor entry, does a full page load (forceLoad
                // true) of the generic create page.
                navManager.NavigateTo("./StorageServers/Create", true);
            }
        }

        /// <summary>
        /// Only hides the modal; the chosen type stays in newStorageServer for the next time it
        /// opens.
        /// </summary>
        private void OnCancel()
        {
            newStorageServerWindowVisible = false;
        }

        /// <summary>
        /// Builds the page by hand. Sequence numbers are fixed per source position and keep
        /// increasing across nested fragments, because Blazor's diffing matches elements by them.
        /// Changing markup means giving new positions numbers that do not collide.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Storage Servers");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(breadcrumbsBuilder =>
            {
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(4);
                // Only the Settings crumb gets a Uri; the second crumb has none and stands for the
                // current page.
                breadcrumbsBuilder.AddAttribute(5, "Uri", BaseAddressProvider.ToAbsoluteUri("Settings"));
                breadcrumbsBuilder.AddAttribute(6, "Title", "Settings");
                breadcrumbsBuilder.CloseComponent();
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(7);
                breadcrumbsBuilder.AddAttribute(8, "Title", "Storage Servers");
                breadcrumbsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "id", "BlazorBody");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "id", "Grid");
            builder.AddAttribute(13, "style", "position: relative; width: 100%; height: 100%;");

            builder.OpenComponent<TelerikLoaderContainer>(14);
            builder.AddAttribute(15, "OverlayThemeColor", "light");
            // Shown while the initial load has not finished and hidden once the flag is set.
            builder.AddAttribute(16, "Visible", !isInitialDataLoadComplete);
            // No text is given, so only the spinner from the template is shown.
            builder.AddAttribute(17, "Text", (string)null);
            builder.AddAttribute(18, "Class", "initial-data-loader");
            builder.AddAttribute(19, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(20);
                loaderBuilder.AddAttribute(21, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(22, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(23, "<h2>Storage Servers</h2>");
            builder.AddMarkupContent(24, "<h5>A list of ObnoLor and Amazon S3 compatible storage servers</h5>");

            builder.OpenComponent<TelerikWindow>(25);
            // Bound one way to the field; the modal is opened and closed only through
            // AddStorageServer, OnCancel and navigation.
            builder.AddAttribute(26, "Visible", newStorageServerWindowVisible);
            builder.AddAttribute(27, "Modal", true);
            builder.AddAttribute(28, "WindowTitle", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddMarkupContent(29, "<strong>New Storage Server</strong>");
            }));
            builder.AddAttribute(30, "WindowContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<EditForm>(31);
                contentBuilder.AddAttribute(32, "Model", newStorageServer);
                // OnSave takes no arguments, so the EditContext passed by the form is ignored.
                contentBuilder.AddAttribute(33, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnSave));
                contentBuilder.AddAttribute(34, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
                {
                    formBuilder.OpenComponent<DataAnnotationsValidator>(35);
                    formBuilder.CloseComponent();
                    formBuilder.OpenComponent<ValidationSummary>(36);
                    formBuilder.CloseComponent();

                    formBuilder.OpenElement(37, "div");
                    formBuilder.AddAttribute(38, "class", "form-row");
                    formBuilder.AddMarkupContent(39, "<label for=\"storageServerType\">Storage server type:</label>");
                    formBuilder.OpenComponent<TelerikDropDownList<string, string>>(40);
                    formBuilder.AddAttribute(41, "Id", "storageServerType");
                    // The dropdown offers exactly the two type display strings from the map, in
                    // S3-then-ObnoLor order, rebuilt on each render.
                    formBuilder.AddAttribute(42, "Data", new List<string>
                    {
                        odataTypeToStorageServerTypeMap[typeof(AmazonS3CompatibleStorageServer)],
                        odataTypeToStorageServerTypeMap[typeof(ObnoLorStorageServer)]
                    });
                    // Value, ValueChanged and ValueExpression together form a hand-written two-way
                    // binding; ValueExpression lets validation identify the bound field.
                    formBuilder.AddAttribute(43, "Value", newStorageServer.StorageServerType);
                    formBuilder.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => newStorageServer.StorageServerType = value));
                    formBuilder.AddAttribute(45, "ValueExpression", (Expression<Func<string>>)(() => newStorageServer.StorageServerType));
                    formBuilder.AddAttribute(46, "DropDownListSettings", (RenderFragment)(settingsBuilder =>
                    {
                        settingsBuilder.OpenComponent<DropDownListPopupSettings>(47);
                        settingsBuilder.AddAttribute(48, "Height", "Auto");
                        settingsBuilder.CloseComponent();
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.CloseElement();

                    formBuilder.OpenElement(49, "div");
                    formBuilder.AddAttribute(50, "class", "form-row form-buttons");
                    formBuilder.OpenComponent<TelerikButton>(51);
                    formBuilder.AddAttribute(52, "ThemeColor", "primary");
                    // Submit type makes this button trigger the EditForm's validation and then
                    // OnSave.
                    formBuilder.AddAttribute(53, "ButtonType", ButtonType.Submit);
                    formBuilder.AddAttribute(54, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(55, "OK");
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.OpenComponent<TelerikButton>(56);
                    formBuilder.AddAttribute(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
                    // Button type keeps Cancel from submitting the form, so it only runs OnCancel.
                    formBuilder.AddAttribute(58, "ButtonType", ButtonType.Button);
                    formBuilder.AddAttribute(59, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        buttonBuilder.AddContent(60, "Cancel");
                    }));
                    formBuilder.CloseComponent();
                    formBuilder.CloseElement();
                }));
                contentBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikGrid<StorageServerViewModel>>(61);
            // The grid pages, sorts and filters this in-memory collection itself; before the load
            // it receives null.
            builder.AddAttribute(62, "Data", storageServers);
            builder.AddAttribute(63, "Pageable", true);
            builder.AddAttribute(64, "Sortable", true);
            builder.AddAttribute(65, "Resizable", true);
            builder.AddAttribute(66, "Reorderable", true);
            builder.AddAttribute(67, "FilterMode", GridFilterMode.FilterMenu);
            builder.AddAttribute(68, "ShowColumnMenu", true);
            // With paging on, ten rows are shown per page.
            builder.AddAttribute(69, "PageSize", 10);
            builder.AddAttribute(70, "Navigable", true);
            // Only rows whose DisplayType is the S3 string get a nested accounts grid keyed by
            // server ID; other rows get an empty detail area. The server name is used as that
            // grid's CSV export file name.
            builder.AddAttribute(71, "DetailTemplate", (RenderFragment<StorageServerViewModel>)(context => detailBuilder =>
            {
                var storageServer = context;
                if (storageServer.DisplayType == "Amazon S3 Compatible Storage Server")
                {
                    detailBuilder.OpenComponent<AmazonS3CompatibleCloudStorageAccountsGrid>(72);
                    detailBuilder.AddAttribute(73, "StorageServerId", storageServer.StorageServerId);
                    detailBuilder.AddAttribute(74, "CsvExportFileName", storageServer.Name);
                    detailBuilder.CloseComponent();
                }
            }));
            builder.AddAttribute(75, "GridToolBar", (RenderFragment)(toolBarBuilder =>
            {
                toolBarBuilder.OpenComponent<GridCommandButton>(76);
                toolBarBuilder.AddAttribute(77, "Icon", FontIcon.Plus);
                // Users without edit rights see the button but cannot click it.
                toolBarBuilder.AddAttribute(78, "Enabled", canEditStorageServers);
                // The grid's command arguments are discarded; the handler only calls
                // AddStorageServer.
                toolBarBuilder.AddAttribute(79, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, () => AddStorageServer()));
                toolBarBuilder.AddAttribute(80, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(81, "Add storage server");
                }));
                toolBarBuilder.CloseComponent();
            }));
            builder.AddAttribute(82, "GridColumns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridColumn>(83);
                columnsBuilder.AddAttribute(84, "Title", "Type");
                // Columns bind by property name strings, so renaming a view-model property needs
                // the matching Field updated here.
                columnsBuilder.AddAttribute(85, "Field", "DisplayType");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(86);
                columnsBuilder.AddAttribute(87, "Title", "Name");
                columnsBuilder.AddAttribute(88, "Field", "Name");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(89);
                columnsBuilder.AddAttribute(90, "Title", "Url");
                columnsBuilder.AddAttribute(91, "Field", "Url");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<ReadableBytesGridColumn<decimal?>>(92);
                columnsBuilder.AddAttribute(93, "Title", "Used Space");
                columnsBuilder.AddAttribute(94, "Field", "UsedBytes");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<DateTimeGridColumn>(95);
                columnsBuilder.AddAttribute(96, "Title", "Used Space Calculated");
                columnsBuilder.AddAttribute(97, "Field", "UsedBytesLastCalculationCompleted");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridCommandColumn>(98);
                // Picks the View link target from DisplayType. For example, an S3 server with ID
                // 42 links to "AmazonS3CompatibleStorageServer/42", and an ObnoLor server with the
                // same ID links to "StorageServers/Details/42".
                columnsBuilder.AddAttribute(99, "ChildContent", (RenderFragment<object>)(context => commandBuilder =>
                {
                    var storageServer = context as StorageServerViewModel;
                    long storageServerId = storageServer.StorageServerId;
                    string viewUrl;
                    if (storageServer.DisplayType == "Amazon S3 Compatible Storage Server")
                    {
                        viewUrl = BaseAddressProvider.ToBaseRelativePath($"AmazonS3CompatibleStorageServer/{storageServerId}");
                    }
                    else if (storageServer.DisplayType == "ObnoLor Storage Server")
                    {
                        viewUrl = BaseAddressProvider.ToBaseRelativePath($"StorageServers/Details/{storageServerId}");
                    }
                    else
                    {
                        // Any other DisplayType value throws while the grid renders this row.
                        throw new NotSupportedException(storageServer.DisplayType);
                    }

                    // A plain anchor styled with button classes is used, so View is an ordinary
                    // link to the computed href.
                    commandBuilder.OpenElement(100, "a");
                    commandBuilder.AddAttribute(101, "id", "View");
                    commandBuilder.AddAttribute(102, "class", "k-button k-button-solid k-rounded-md k-button-rectangle k-button-md k-button-solid-base");
                    commandBuilder.AddAttribute(103, "href", viewUrl);
                    commandBuilder.AddMarkupContent(104, "<span class=\"k-button-icon k-icon k-font-icon k-i-eye\"></span>View");
                    commandBuilder.CloseElement();
                }));
                columnsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Closes the Grid div and then the BlazorBody div, in reverse order of opening.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
