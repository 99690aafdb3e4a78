/*
 * Builds the installers page by hand with RenderTreeBuilder: a page title, a Settings breadcrumb
 * trail, and, once isInitialDataLoadComplete is true, a Telerik grid of BackupClientSetupInstaller
 * rows. The grid pulls its rows through ReadItems and reports page size and state through
 * PageSizeChangedHandler and OnGridStateInitHandler. Toolbar and row buttons lead to
 * NavigateToUpload, DownloadBackupClientSetupInstallerAsync, CustomizeBackupClientSetupInstaller
 * and the grid's own delete flow. The permission flags, showLoadingAnimation and pageSize are read
 * on each render, so a change to them shows only after the component renders again.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Razor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.FontIcons;

namespace ManagementServer.Web.Razor.Pages.BackupClientSetupInstallers
{
    public partial class BackupClientSetupInstallers
    {
        /// <summary>
        /// Sequence numbers run from 0 to 77 in source order, including inside the nested
        /// fragments. Blazor's diff matches nodes by these numbers, so each one must stay a fixed
        /// literal, and any new call needs an unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Backup Client Setup Installers");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            // The first crumb links back to Settings. The second has no Uri and names the current
            // page.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(crumbs =>
            {
                crumbs.OpenComponent<Breadcrumb>(4);
                // The relative "Settings" path is made absolute through BaseAddressProvider before
                // it is handed to the crumb.
                crumbs.AddAttribute(5, "Uri", (object)BaseAddressProvider.ToAbsoluteUri("Settings"));
                crumbs.AddAttribute(6, "Title", "Settings");
                crumbs.CloseComponent();

                crumbs.OpenComponent<Breadcrumb>(7);
                crumbs.AddAttribute(8, "Title", "Backup Client Setup Installers");
                crumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "id", "BlazorBody");
            // While the flag is false, only the empty BlazorBody div renders. The grid does not
            // exist yet, so its OnRead cannot fire before the initial load finishes.
            if (isInitialDataLoadComplete)
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "id", "Grid");
                builder.AddAttribute(13, "style", "position: relative; width: 100%; height: 100%;");

                builder.OpenComponent<TelerikLoaderContainer>(14);
                builder.AddAttribute(15, "OverlayThemeColor", "light");
                // The overlay shows whenever showLoadingAnimation is true at render time and hides
                // on the next render after it turns false.
                builder.AddAttribute(16, "Visible", showLoadingAnimation);
                builder.AddAttribute(17, "Text", (object)null);
                builder.AddAttribute(18, "Class", "initial-data-loader");
                builder.AddAttribute(19, "Template", (RenderFragment)(loader =>
                {
                    loader.OpenComponent<TelerikLoader>(20);
                    loader.AddAttribute(21, "Type", LoaderType.InfiniteSpinner);
                    loader.AddAttribute(22, "Size", "lg");
                    loader.CloseComponent();
                }));
                builder.CloseComponent();

                builder.AddMarkupContent(23, "<h2>Backup Client Setup Installers</h2>");

                // EnableLoaderContainer gives the grid its own loader during reads, separate from
                // the outer container above.
                builder.OpenComponent<TelerikGrid<BackupClientSetupInstaller>>(24);
                builder.AddAttribute(25, "Navigable", true);
                builder.AddAttribute(26, "Resizable", true);
                builder.AddAttribute(27, "Reorderable", true);
                builder.AddAttribute(28, "Sortable", true);
                builder.AddAttribute(29, "FilterMode", GridFilterMode.FilterMenu);
                builder.AddAttribute(30, "Pageable", true);
                // pageSize is pushed to the grid on every render. PageSizeChangedHandler is the
                // path by which a pager choice reaches that field; otherwise the next render would
                // send the old value back.
                builder.AddAttribute(31, "PageSize", pageSize);
                builder.AddAttribute(32, "PageSizeChanged", EventCallback.Factory.Create<int>(this, PageSizeChangedHandler));
                builder.AddAttribute(33, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<BackupClientSetupInstaller>>(this, OnGridStateInitHandler));
                builder.AddAttribute(34, "OnRead", EventCallback.Factory.Create<GridReadEventArgs>(this, ReadItems));
                builder.AddAttribute(35, "EnableLoaderContainer", true);
                // ConfirmDelete makes the grid ask the user before it raises OnDelete.
                builder.AddAttribute(36, "ConfirmDelete", true);
                builder.AddAttribute(37, "OnDelete", EventCallback.Factory.Create<GridCommandEventArgs>(this, DeleteBackupClientSetupInstallerHandlerAsync));
                builder.AddAttribute(38, "GridSettings", (RenderFragment)(settings =>
                {
                    settings.OpenComponent<GridPagerSettings>(39);
                    settings.AddAttribute(40, "InputType", PagerInputType.Input);
                    // The choices are 5, 10, 25 and a null entry, and each pick is routed through
                    // PageSizeChangedHandler.
                    settings.AddAttribute(41, "PageSizes", new List<int?> { 5, 10, 25, null });
                    settings.AddAttribute(42, "ButtonCount", 5);
                    settings.CloseComponent();
                }));
                builder.AddAttribute(43, "GridToolBarTemplate", (RenderFragment)(toolbar =>
                {
                    toolbar.OpenComponent<GridCommandButton>(44);
                    toolbar.AddAttribute(45, "Icon", (object)FontIcon.Upload);
                    toolbar.AddAttribute(46, "Enabled", canUpload);
                    // The lambda drops the event arguments and just calls NavigateToUpload. The
                    // button is disabled while canUpload is false.
                    toolbar.AddAttribute(47, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, () => NavigateToUpload()));
                    toolbar.AddAttribute(48, "ChildContent", (RenderFragment)(text => text.AddContent(49, "Upload backup client setup installer")));
                    toolbar.CloseComponent();
                }));
                builder.AddAttribute(50, "GridColumns", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(51);
                    columns.AddAttribute(52, "Title", "Name");
                    columns.AddAttribute(53, "Field", "Name");
                    columns.CloseComponent();

                    columns.OpenComponent<GridCommandColumn>(54);
                    // The template receives each row typed as object.
                    columns.AddAttribute(55, "ChildContent", (RenderFragment<object>)(context => commands =>
                    {
                        // The as cast gives null if the row is not a BackupClientSetupInstaller,
                        // and that null would then reach the Download and Customize handlers.
                        var backupClient = context as BackupClientSetupInstaller;

                        commands.OpenComponent<GridCommandButton>(56);
                        commands.AddAttribute(57, "Enabled", canDownload);
                        commands.AddAttribute(58, "Id", "Download");
                        // Each lambda captures its own row's backupClient, so every row's buttons
                        // act on that row's item.
                        commands.AddAttribute(59, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, () => DownloadBackupClientSetupInstallerAsync(backupClient)));
                        commands.AddAttribute(60, "Icon", (object)FontIcon.Download);
                        commands.AddAttribute(61, "ChildContent", (RenderFragment)(text => text.AddContent(62, "Download")));
                        commands.CloseComponent();

                        commands.OpenComponent<GridCommandButton>(63);
                        commands.AddAttribute(64, "Enabled", canCustomize);
                        commands.AddAttribute(65, "Id", "Customize");
                        commands.AddAttribute(66, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, () => CustomizeBackupClientSetupInstaller(backupClient)));
                        commands.AddAttribute(67, "Icon", (object)FontIcon.Gear);
                        commands.AddAttribute(68, "ChildContent", (RenderFragment)(text => text.AddContent(69, "Customize")));
                        commands.CloseComponent();

                        commands.OpenComponent<GridCommandButton>(70);
                        commands.AddAttribute(71, "Enabled", canDelete);
                        commands.AddAttribute(72, "Id", "Delete");
                        // Delete uses the built-in Delete command rather than OnClick, so it goes
                        // through ConfirmDelete and then
                        // DeleteBackupClientSetupInstallerHandlerAsync.
                        commands.AddAttribute(73, "Command", "Delete");
                        commands.AddAttribute(74, "Icon", (object)FontIcon.Trash);
                        commands.AddAttribute(75, "ChildContent", (RenderFragment)(text => text.AddContent(76, "Delete")));
                        commands.CloseComponent();
                    }));
                    columns.CloseComponent();
                }));
                // grid is assigned only after the grid component has rendered. It is unset during
                // the first render and while the initial load is incomplete, so code that uses it
                // must allow for that.
                builder.AddComponentReferenceCapture(77, value => grid = (TelerikGrid<BackupClientSetupInstaller>)value);
                builder.CloseComponent();

                builder.CloseElement();
            }
            // Closes the BlazorBody div, which is rendered whether or not the grid is shown.
            builder.CloseElement();
        }
    }
}
