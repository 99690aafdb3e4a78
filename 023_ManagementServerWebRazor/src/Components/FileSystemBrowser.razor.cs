/*
 * Shows an agent's file system as a tree and a grid so the user can pick backup sources, and keeps
 * a list of path selections in step with the tree's check boxes. Each selection is a path with
 * type '+' (include) or '-' (exclude). After the first render the root sources are loaded, and the
 * tree is marked from the selections only once the Selections parameter has been assigned.
 * Expanding or clicking a folder fetches its children from the API one call at a time, re-applies
 * the checked state of nodes that were known before, and fills the grid with the folder's real
 * children. Checking or unchecking edits Selections, prunes entries that add nothing, and raises
 * SelectionsChanged. Placeholder siblings that share a real node's path hold a second checked
 * state for that path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using BlazorPro.BlazorSize;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Components
{
    public partial class FileSystemBrowser : ComponentBase, IDisposable
    {
        /// <summary>
        /// Lets only one OnExpand load run at a time, so two quick expands of the same folder
        /// cannot both fetch and replace its children.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts unsignalled, so the wait in GetRootItems lasts until the Selections setter first
        /// receives a new list reference.
        /// </summary>
        private readonly EventWaitHandle waitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Last size reported by the resize listener; it is only used to derive splitterHeight.
        /// </summary>
        private BrowserWindowSize browser = new BrowserWindowSize();
        /// <summary>
        /// Stays true until the root items are loaded and checked, and is set again while a
        /// folder's children load.
        /// </summary>
        private bool isLoading = true;
        /// <summary>
        /// Always replaced with a one-item list holding the node that was last clicked or
        /// double-clicked.
        /// </summary>
        private IEnumerable<object> selectedItems = new List<object>();

        [Parameter]
        public bool Editable { get; set; } = false;

        /// <summary>
        /// CSS height string such as "635px"; it stays null until the first resize event.
        /// </summary>
        private string splitterHeight;
        /// <summary>
        /// Holds the root items at first and later the non-placeholder children of the clicked
        /// folder.
        /// </summary>
        private ObservableCollection<TreeViewObjectViewModel> gridItems;
        /// <summary>
        /// The tree model; it is null until the first load, and SetChecked, GetParent and
        /// CheckItems all start from here.
        /// </summary>
        private ObservableCollection<TreeViewObjectViewModel> rootTreeViewItems;
        private IList<BackupSourceSelection> selections;

        [Parameter]
        public IList<BackupSourceSelection> Selections
        {
            get => this.selections;
            set
            {
                // Only a new list reference signals the wait. Edits made to the same list, as
                // OnCheckChanged does, do not signal.
                if (this.selections != value)
                {
                    this.selections = value;
                    // Runs the signal through the component's dispatcher. Because the event
                    // auto-resets, two assignments made before the wait release it just once.
                    this.InvokeAsync(() =>
                    {
                        this.OnSelectionsChanged();
                    });
                }
            }
        }

        /// <summary>
        /// OnCheckChanged raises this with the same list instance it has just edited.
        /// </summary>
        [Parameter]
        public EventCallback<IList<BackupSourceSelection>> SelectionsChanged { get; set; }

        [CascadingParameter]
        public IErrorHandler ErrorHandler { get; set; }

        [CascadingParameter]
        public CultureInfo UserCultureInfo { get; set; }

        [CascadingParameter]
        public TimeZoneInfo UserTimeZoneInfo { get; set; }

        [CascadingParameter]
        public ManagementServer.Web.Common.Models.Agent Agent { get; set; }


        [Inject]
        private IMapper Mapper { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private IResizeListener Listener { get; set; }

        [Inject]
        private ILogger<FileSystemBrowser> Logger { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        public void Dispose()
        {
            // Unsubscribes first so the listener stops calling WindowResized on this instance.
            this.Listener.OnResized -= this.WindowResized;
            this.semaphoreSlim.Dispose();
            this.waitHandle.Dispose();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Subscribing to resizes and loading the roots happen once per component instance.
            // Later renders only reach the base call.
            if (firstRender)
            {
                this.Listener.OnResized += this.WindowResized;
                await this.GetRootItems();
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        private void OnSelectionsChanged()
        {
            this.waitHandle.Set();
        }

        /// <summary>
        /// Any exception, from the API or the mapper, goes to the cascading ErrorHandler instead of
        /// escaping the render.
        /// </summary>
        private async Task GetRootItems()
        {
            try
            {
                this.isLoading = true;

                // When the agent is offline the method returns with isLoading still true, so the
                // tree stays in its loading state.
                if (!this.Agent.Connected)
                {
                    return;
                }

                // Root sources are fetched only once per component and then reused on later calls.
                if (this.rootTreeViewItems == null)
                {
                    using var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider);

                    var rootItems = await apiClient.BackupSourcesAsync(this.Agent.AgentId);

                    this.rootTreeViewItems = this.Mapper.Map<ObservableCollection<TreeViewObjectViewModel>>(rootItems.Value);
                }

                // Copying into a new collection means OnClicked's gridItems.Clear leaves
                // rootTreeViewItems intact.
                this.gridItems = new ObservableCollection<TreeViewObjectViewModel>(this.rootTreeViewItems);

                // Waits, off the dispatcher, until the Selections setter signals the AutoResetEvent,
                // so the tree is only checked once the job's selections have arrived. Each Set
                // releases a single wait and then resets.
                await Task.Run(() => this.waitHandle.WaitOne());

                this.CheckItems();

                this.isLoading = false;

                // Needed because this runs from OnAfterRenderAsync, which does not trigger another
                // render by itself.
                this.StateHasChanged();
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
        }

        /// <summary>
        /// A '+' selection marks its node checked and its placeholder unchecked. Any other type
        /// does the reverse: for example, {C:\Data, '-'} leaves Data unchecked and its placeholder
        /// checked.
        /// </summary>
        private void CheckItems()
        {
            foreach (var backupSourceSelection in this.Selections)
            {
                // The throwaway parent exists only so SetChecked can search the root list the same
                // way it searches any other Children list.
                this.SetChecked(new TreeViewObjectViewModel() { Children = this.rootTreeViewItems }, backupSourceSelection.Path,
                    backupSourceSelection.Type == '+', backupSourceSelection.Type != '+');
            }
        }

        /// <summary>
        /// Walks the path one segment at a time through non-placeholder children, starting from the
        /// given parent. If a segment is missing, it appends a virtual node for the full path and a
        /// placeholder with placeholderChecked under the deepest ancestor found, then stops;
        /// intermediate folders are never created. For example, "C:\Data\Logs" with only "C:\"
        /// loaded adds a node named "Logs" under "C:\".
        /// </summary>
        private void SetChecked(TreeViewObjectViewModel parent, string path, bool @checked, bool? placeholderChecked)
        {
            this.Logger.LogDebug($"Setting checked state ({@checked}) for path: {path}");

            var pathParts = path.Split('\\', StringSplitOptions.RemoveEmptyEntries);

            var previousChild = parent;
            for (var i = 0; i < pathParts.Length; i++)
            {
                var pathPart = pathParts[i];
                // A drive segment such as "C:" gets its backslash back so it matches a root node
                // named "C:\".
                if (pathPart.EndsWith(':'))
                {
                    pathPart = pathPart + "\\";
                }

                var pathPartIsLast = i == pathParts.Length - 1;

                var child = previousChild?.Children?.SingleOrDefault(x => x.Name == pathPart && !x.IsPlaceholder);

                if (child == null)
                {
                    this.Logger.LogDebug($"Couldn't find name '{pathPart}' in children of '{previousChild.Path}'. Adding virtual child '{path}'");

                    if (previousChild.Children == null)
                    {
                        previousChild.Children = new ObservableCollection<TreeViewObjectViewModel>();
                    }

                    // The name comes from the last segment of the full path, not from the segment
                    // that failed to match.
                    var name = new DirectoryInfo(path).Name;
                    var newChild = new TreeViewObjectViewModel()
                    {
                        Path = path,
                        Name = name,
                        Checked = @checked
                    };
                    previousChild.Children.Add(newChild);

                    var checkedPlaceholderChild = new TreeViewObjectViewModel()
                    {
                        Path = path,
                        Name = name,
                        Checked = placeholderChecked,
                        IsPlaceholder = true
                    };
                    previousChild.Children.Add(checkedPlaceholderChild);

                    break;
                }

                // Found at the last segment: the node and any existing placeholder are updated,
                // and no placeholder is created here.
                if (pathPartIsLast)
                {
                    this.Logger.LogDebug($"Found name '{pathPart}' in children of '{previousChild.Path}'.");

                    child.Checked = @checked;

                    var uncheckedPlaceholderChild = previousChild?.Children?.SingleOrDefault(x => x.Name == pathPart && x.IsPlaceholder);
                    if (uncheckedPlaceholderChild != null)
                    {
                        uncheckedPlaceholderChild.Checked = placeholderChecked;
                    }

                    break;
                }

                previousChild = child;
            }
        }

        /// <summary>
        /// A collapse only asks for a render. An expand fetches a node's children once
        /// (LoadedChildren), rebuilds them, and re-applies the checked states the node's subtree
        /// had before the fetch.
        /// </summary>
        private async Task OnExpand(TreeViewExpandEventArgs args)
        {
            try
            {
                args.ShouldRender = true;

                if (!args.Expanded)
                {
                    return;
                }

                var item = args.Item as TreeViewObjectViewModel;
                if (item.LoadedChildren)
                {
                    return;
                }

                this.isLoading = true;

                await this.semaphoreSlim.WaitAsync();

                try
                {
                    // Checked again after taking the semaphore, because an earlier call may have
                    // loaded this node while this one was waiting.
                    if (item.LoadedChildren)
                    {
                        // Possibly double click before event finished.
                        this.isLoading = false;

                        return;
                    }

                    this.Logger.LogDebug($"Expanding tree with path '{item.Path}'...");

                    ODataValueOfIEnumerableOfBackupSource result = null;
                    try
                    {
                        using var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider);

                        result = await apiClient.BackupSourcesAsync(this.Agent.AgentId, item.Path);
                    }
                    catch (ApiException<ProblemDetails> e)
                    {
                        // Only a 500 response is read as "not a folder". Any other API error is
                        // rethrown to the outer catch and the ErrorHandler.
                        if (e.StatusCode != StatusCodes.Status500InternalServerError)
                        {
                            throw;
                        }

                        // Not a folder, presume file.
                        result = new ODataValueOfIEnumerableOfBackupSource
                        {
                            Value = new List<BackupSource>(),
                        };
                    }

                    // Kept because it may hold virtual nodes and placeholders that SetChecked
                    // added before the real children were fetched.
                    var previousChildren = item.Children;

                    var persistedItemChecked = item.Checked;

                    item.Children = this.Mapper.Map<ObservableCollection<TreeViewObjectViewModel>>(result.Value);

                    // A checked folder passes its check to every freshly loaded child.
                    if (persistedItemChecked == true)
                    {
                        foreach (var child in item.Children)
                        {
                            child.Checked = true;
                        }
                    }
                    else if (persistedItemChecked == null)
                    {
                        if (item.Checked != null)
                        {
                            // This folder has the same permissions effectively as the parent. Add a placeholder item with the same checked state.
                            var checkedPlaceholderChild = new TreeViewObjectViewModel()
                            {
                                Path = item.Path,
                                Name = item.Name,
                                Checked = true,
                                IsPlaceholder = true,
                            };
                            item.Children.Add(checkedPlaceholderChild);

                            // This folder has the opposite of the same permissions effectively as the parent. Add a placeholder item with the opposite checked state.
                            var uncheckedPlaceholderChild = new TreeViewObjectViewModel()
                            {
                                Path = item.Path,
                                Name = item.Name,
                                Checked = false,
                                IsPlaceholder = true
                            };
                            item.Children.Add(uncheckedPlaceholderChild);

                            // If the parent is selected, that means this child should be selected
                            if (this.Selections.Any(x => x.Path == item.Path))
                            {
                                var previousChildrenPath = previousChildren.Select(x => x.Path).ToList();
                                foreach (var addedChild in item.Children.Where(x => !previousChildrenPath.Contains(x.Path) && !x.IsPlaceholder))
                                {
                                    addedChild.Checked = true;
                                }
                            }
                        }
                    }

                    // Ensure we persist the checked value for ignored children after the expansion
                    if (previousChildren != null)
                    {
                        // Descendants with more path segments are handled first: "C:\A\B\C" (4
                        // parts) comes before "C:\A\B" (3). Each one goes through SetChecked from
                        // the root, so a path the listing lacks becomes a virtual node again.
                        foreach (var previousChild in previousChildren
                            .Flatten(x => x.Children)
                            .Where(x => !x.IsPlaceholder)
                            .OrderByDescending(x => x.Path.Split('\\', StringSplitOptions.None).Length))
                        {
                            this.Logger.LogDebug($"Persisting checked state of path: {previousChild.Path}");

                            // The placeholder state is looked up in the old subtree by the same
                            // path, so it survives the rebuild along with the node's own state.
                            var placeholderChecked = previousChildren.Flatten(x => x.Children).SingleOrDefault(x => x.IsPlaceholder && x.Path == previousChild.Path)?.Checked;

                            bool? @checked = previousChild.Checked;
                            if (@checked != null)
                            {
                                var isDirectChild = true;
                                // A former direct child of the expanded folder is restored only if
                                // the new listing still contains its path. Deeper descendants are
                                // always restored.
                                if (item.Path == previousChild.ParentPath)
                                {
                                    isDirectChild = item.Children.SingleOrDefault(x => x.Path == previousChild.Path) != null;
                                }

                                // We can't do this operated on previousChildren because the reference would break after the OnCheckChanged
                                // when we re-cast the three as a viewmodel.
                                if (isDirectChild)
                                {
                                    this.SetChecked(new TreeViewObjectViewModel()
                                    {
                                        Children = this.rootTreeViewItems
                                    }, previousChild.Path, @checked.Value, placeholderChecked);
                                }
                            }
                        }
                    }

                    // Set only after the states are restored, so a later expand returns early at
                    // the LoadedChildren check.
                    item.LoadedChildren = true;

                    // If the folder has never had children, prevent expanding it
                    if (result.Value.Count == 0)
                    {
                        // This also covers the 500 "presumed file" case, whose result is empty, so
                        // the node loses its expand toggle.
                        item.HasChildren = false;
                    }
                }
                finally
                {
                    this.semaphoreSlim.Release();
                }

                this.isLoading = false;
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
        }

        private async Task OnClicked(TreeViewItemClickEventArgs args)
        {
            try
            {
                var item = args.Item as TreeViewObjectViewModel;
                // Files are ignored. Only folders load children and fill the grid.
                if (!item.IsFolder)
                {
                    return;
                }

                // After the initial limited depth on the file system
                // load, children appear similarly to files, with their
                // browser icon and no visible expand/collapse. Clicking
                // on a folder, however, loads the rest or the contents
                // making the children into folders with their visible
                // expand/collapse icons. The children are simply not folders
                // until their contents are loaded. Because of this, we call
                // OnExpand here even though a child being clicked doesn't
                // appear to the user to have children.
                this.selectedItems = new List<object>() { item };
                // Expanded is passed as true so OnExpand takes its loading path and does not treat
                // this as a collapse.
                await this.OnExpand(new TreeViewExpandEventArgs(item, true));

                // The grid is refilled in place with the clicked folder's real children.
                // Placeholders are never shown in the grid.
                this.gridItems.Clear();

                if (item.Children != null)
                {
                    var children = args.Item as TreeViewObjectViewModel;

                    foreach (var child in children.Children.Where(x => !x.IsPlaceholder))
                    {
                        this.gridItems.Add(child);
                    }
                }
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
        }

        private async Task OnRowDoubleClickHandler(GridRowClickEventArgs args)
        {
            var model = args.Item as TreeViewObjectViewModel;

            // Builds each growing prefix of the row's path, joined with Path.Combine, and clicks
            // the matching tree node's expand icon through jQuery. For example, "C:\Data\Logs"
            // gives the prefixes "C:\", then "C:\Data", then "C:\Data\Logs".
            var pathParts = model.Path.Split('\\', StringSplitOptions.RemoveEmptyEntries);

            var pathToExpand = string.Empty;
            for (int i = 0; i <= pathParts.Length - 1; i++)
            {
                var pathPart = pathParts[i];
                if (pathPart.EndsWith(':'))
                {
                    pathPart = pathPart + "\\";
                }

                if (string.IsNullOrEmpty(pathToExpand))
                {
                    pathToExpand = pathPart;
                }
                else
                {
                    pathToExpand = Path.Combine(pathToExpand, pathPart);
                }

                var pathToExpandSelector = ToPathSelectorLiteral(pathToExpand);

                // The jQuery walk goes from the element that holds the path up two levels to the
                // item, then to its toggle's expand icon.
                await this.JSRuntime.InvokeVoidAsync("eval", @$"(function(){{ $(""#TreeView"").find({pathToExpandSelector}).first().parent().parent().children("".k-treeview-toggle"").children("".k-icon.k-i-expand"").click(); }})()");
            }

            this.selectedItems = new List<object>() { model };

            var pathToClickSelector = ToPathSelectorLiteral(model.Path);

            // We don't actually check it here. Ideally we'd be able to call into the TreeView for this function,
            // but because we declare it as a child component of the whole control, we can't access it.
            await this.JSRuntime.InvokeVoidAsync("eval", @$"(function(){{ $(""#TreeView"").find({pathToClickSelector}).first().parent().parent().children("".k-in"").click(); }})()");

            await this.OnClicked(new TreeViewItemClickEventArgs(args.Item, new System.EventArgs()));

            args.ShouldRender = true;
        }

        /// <summary>
        /// The JSON output is a quoted string that the script reads back as selector text. For
        /// example, "C:\Data" becomes the selector div#Path:contains('C:\\Data').
        /// </summary>
        private static string ToPathSelectorLiteral(string path)
        {
            // Backslashes and quotes are escaped for the selector, then the whole selector is emitted as a JavaScript string literal.
            var escapedPath = path.Replace("\\", "\\\\").Replace("'", "\\'");
            return JsonSerializer.Serialize($"div#Path:contains('{escapedPath}')");
        }

        private void WindowResized(object sender, BrowserWindowSize window)
        {
            this.browser = window;
            // Leaves 265 px for the rest of the page: a 900 px window gives "635px".
            this.splitterHeight = (this.browser.Height - 265).ToString() + "px";
            // Required because the resize event arrives outside Blazor's own event handling.
            this.StateHasChanged();
        }

        /// <summary>
        /// Finds or creates the selection for the node's path. It sets the type to '-' when Checked
        /// is false and to '+' otherwise, then drops entries that the selected ancestors already
        /// imply.
        /// </summary>
        private void OnCheckChanged(object item)
        {
            var treeViewItem = item as TreeViewObjectViewModel;

            var selection = this.Selections.SingleOrDefault(x => x.Path == treeViewItem.Path);

            if (selection == null)
            {
                selection = new BackupSourceSelection { Path = treeViewItem.Path, Type = treeViewItem.Checked == false ? '-' : '+' };
                this.Selections.Add(selection);
            }

            selection.Type = treeViewItem.Checked == false ? '-' : '+';

            // Checking under ancestors that are all '+' removes the entry. For example, with "C:\"
            // '+', checking "C:\Data" leaves only "C:\" in the list.
            if (treeViewItem.Checked.Value)
            {
                var selectedParents = this.GetSelectedParents(treeViewItem.Path);
                if (selectedParents.Any())
                {
                    if (selectedParents.All(x => x.Type == '+'))
                    {
                        // This is solely for aesthetics.
                        // If an item was previously ignored, but the parent is checked, the item would be removed automatically anyway.
                        this.Selections.Remove(selection);
                    }
                }
            }
            else if (!treeViewItem.Checked.Value)
            {
                // An exclusion is dropped when no ancestor is selected or every selected ancestor
                // is '-'.
                var selectedParents = this.GetSelectedParents(treeViewItem.Path);
                if (!selectedParents.Any() || selectedParents.All(x => x.Type == '-'))
                {
                    // This is solely for aesthetics.
                    // If an item was previously checked, but the parent is checked, the item isn't automatically unchecked
                    this.Selections.Remove(selection);
                }
                else if (selectedParents.Any() && selectedParents.Last().Type == '+')
                {
                    // If the immediate parent is checked, but there's an unchecked grandparent,
                    // ensure we have a disabled, unchecked node that's a sibling of this node to maintain
                    // the states of this node going forward.
                    var parent = this.GetParent(treeViewItem);
                    // An existing placeholder is reused and set to checked. A new one is added
                    // only when none exists.
                    var existingPlaceholder = parent.Children?.FirstOrDefault(x => x.IsPlaceholder && x.Path == treeViewItem.Path);
                    if (existingPlaceholder != null)
                    {
                        existingPlaceholder.Checked = true;
                    }
                    var placeholderChild = new TreeViewObjectViewModel()
                    {
                        Path = treeViewItem.Path,
                        Name = treeViewItem.Name,
                        Checked = true,
                        IsPlaceholder = true
                    };
                    if (existingPlaceholder == null)
                    {
                        parent.Children.Add(placeholderChild);
                    }
                }

                // Ensure we don't get children that are ignored when unchecking a parent.
                this.RemoveSelectedChildren(treeViewItem);
            }

            // The call is not awaited. Because the same list instance is passed, a parent that
            // binds it back does not pass the reference check in the Selections setter.
            this.SelectionsChanged.InvokeAsync(this.Selections);
        }

        private TreeViewObjectViewModel GetParent(TreeViewObjectViewModel treeViewObjectViewModel)
        {
            // Looks the parent up by its path from the root items, so it finds the node that is
            // currently in the tree.
            var parentPath = treeViewObjectViewModel.ParentPath;
            return this.rootTreeViewItems.FindChildByPath(parentPath);
        }

        /// <summary>
        /// For each i, joins the first i segments and keeps any selection whose Path equals that
        /// prefix exactly. The result runs from shortest to longest, and the full path itself is
        /// never included. For "C:\Data", the prefix "C:" is turned into "C:\" and matches a "C:\"
        /// selection.
        /// </summary>
        private List<BackupSourceSelection> GetSelectedParents(string path)
        {
            var pathParts = path.Split('\\', StringSplitOptions.RemoveEmptyEntries);

            var selections = new List<BackupSourceSelection>();

            for (int i = 0; i < pathParts.Length; i++)
            {
                var pathPart = Path.Combine(pathParts[..i]);
                if (pathPart.EndsWith(':'))
                {
                    pathPart = pathPart + "\\";
                }

                var parentSelection = this.Selections.SingleOrDefault(x => x.Path == pathPart);
                if (parentSelection != null)
                {
                    selections.Add(parentSelection);
                }
            }

            return selections;
        }

        /// <summary>
        /// Depth-first, it removes every selection whose path equals the path of a descendant
        /// already present in the tree. The item's own entry is left in place.
        /// </summary>
        private void RemoveSelectedChildren(TreeViewObjectViewModel item)
        {
            if (item == null || item.Children == null)
            {
                return;
            }

            foreach (var child in item.Children)
            {
                this.RemoveSelectedChildren(child);

                // ToList copies the matches first, so Selections is not changed while it is being
                // enumerated.
                foreach (var selectedChild in this.Selections.Where(x => x.Path == child.Path).ToList())
                {
                    this.Selections.Remove(selectedChild);
                }
            }
        }
    }
}
