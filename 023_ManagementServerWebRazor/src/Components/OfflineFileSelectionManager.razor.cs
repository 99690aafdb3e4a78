/*
 * Keeps a tree of folder nodes for a Telerik tree list in step with a flat list of backup path
 * selections. Assigning a new Selections list rebuilds the tree by splitting each path on
 * backslashes and merging shared prefixes. Create, update, delete and check events from the tree
 * list then edit both the node tree and the matching Selections entries, found through each node's
 * OriginalPath, and raise SelectionsChanged. A '+' type stands for a checked node and '-' for an
 * unchecked one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Razor.Models;
using ManagementServer.Web.Razor.Extensions;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Components
{
    public partial class OfflineFileSelectionManager : ComponentBase
    {
        private readonly SelectionPath parentRootTreeViewItems;

        private readonly List<SelectionPath> rootTreeViewItems = new List<SelectionPath>();
        private TelerikTreeList<SelectionPath> treeList;

        private IList<BackupSourceSelection> selections;

        public OfflineFileSelectionManager()
        {
            // The wrapper's Children is the very same list as rootTreeViewItems, so Add can treat
            // top-level nodes like any other parent's children, and anything added through the
            // wrapper lands in the root list.
            parentRootTreeViewItems = new SelectionPath { Children = rootTreeViewItems };
        }

        [Parameter]
        public bool ConfirmDelete { get; set; } = true;

        [Parameter]
        public bool Editable { get; set; }

        [Parameter]
        public IList<BackupSourceSelection> Selections
        {
            get => selections;
            set
            {
                // This is a reference comparison, so only assigning a different list rebuilds the
                // tree; mutating the current list in place does not.
                if (selections != value)
                {
                    selections = value;
                    // Runs the rebuild through the component's dispatcher; the returned task is
                    // discarded.
                    _ = InvokeAsync(() => OnSelectionsChanged());
                }
            }
        }

        [Parameter]
        public EventCallback<IList<BackupSourceSelection>> SelectionsChanged { get; set; }

        [Inject]
        private ILogger<OfflineFileSelectionManager> Logger { get; set; }

        private void OnSelectionsChanged()
        {
            rootTreeViewItems.Clear();
            foreach (BackupSourceSelection selection in Selections)
            {
                // For example "C:\Data\Docs" becomes ["C:", "Data", "Docs"], and the check below
                // turns the first part into "C:\".
                string[] pathParts = selection.Path.Split('\\', StringSplitOptions.RemoveEmptyEntries);

                // Perform special handling for volume names to add back in the \
                if (pathParts[0].EndsWith(':'))
                {
                    pathParts[0] += "\\";
                }

                // Any Type other than '+' yields an unchecked node.
                Add(parentRootTreeViewItems, pathParts, selection.Type == '+');
            }
        }

        /// <summary>
        /// Walks one path part per call, reusing an existing sibling of the same name, so "C:\A\B"
        /// and "C:\A\C" share the "C:\" and "A" nodes. Checked is set only on newly created nodes:
        /// adding "C:\A" as '-' and then "C:\A\B" as '+' leaves "A" unchecked and only "B" checked.
        /// </summary>
        private void Add(SelectionPath parent, IEnumerable<string> pathParts, bool @checked)
        {
            if (!pathParts.Any())
            {
                return;
            }

            string name = pathParts.First();
            SelectionPath child = parent.Children.Where(x => x.Name == name).SingleOrDefault();
            if (child == null)
            {
                child = new SelectionPath()
                {
                    Checked = @checked,
                    Name = name,
                    OriginalPath = Path.Join(parent.Path, name),
                    Parent = parent
                };

                Logger.LogDebug(
                    $"Adding '{child.Name}' in parent {parent.Name}.");

                parent.Children.Add(child);
            }

            Add(child, pathParts.Skip(1), @checked);
        }

        private void CreateItem(TreeListCommandEventArgs args)
        {
            SelectionPath arg = args.Item as SelectionPath;
            SelectionPath parent = args.ParentItem as SelectionPath;
            // A top-level insert has no ParentItem, so null is passed and the new node goes to the
            // root list.
            SelectionPath parentOfFoundInTree = rootTreeViewItems.FindChildByPath(parent?.OriginalPath);

            if (parentOfFoundInTree == null)
            {
                arg.OriginalPath = arg.Name;
                rootTreeViewItems.Add(arg);
            }
            else
            {
                arg.Parent = parentOfFoundInTree;
                arg.OriginalPath = Path.Join(arg.ParentPath, arg.Name);
                parentOfFoundInTree.Children.Add(arg);
            }
            
            Selections.Add(new BackupSourceSelection
            {
                Path = arg.Path,
                Type = arg.Checked ?? true ? '+' : '-'
            });
            SelectionsChanged.InvokeAsync(Selections);
        }

        private void UpdateItem(TreeListCommandEventArgs args)
        {
            SelectionPath item = args.Item as SelectionPath;
            // OriginalPath still holds the pre-edit path here, which is what locates both the tree
            // node and its selection entry.
            SelectionPath treeItem = rootTreeViewItems.FindChildByPath(item.OriginalPath);

            if (treeItem == null)
            {
                return;
            }

            var selection = Selections.SingleOrDefault(x => x.Path == item.OriginalPath);
            if (selection != null)
            {
                selection.Type = (item.Checked ?? true) ? '+' : '-';
                SelectionsChanged.InvokeAsync(Selections);
            }

            treeItem.Name = item.Name;
            treeItem.Checked = item.Checked;
            // The parent path joined with the possibly renamed Name gives the new full path that
            // is pushed down the subtree.
            if (UpdatePaths(treeItem, Path.Join(item.ParentPath, item.Name)))
            {
                SelectionsChanged.InvokeAsync(Selections);
            }
        }

        /// <summary>
        /// Each selection lookup uses the node's old OriginalPath, so it must happen before
        /// OriginalPath is overwritten. Renaming "A" to "X" under "C:\" moves "C:\A" to "C:\X" and
        /// the child "C:\A\B" to "C:\X\B"; the result is true if any selection path changed.
        /// </summary>
        private bool UpdatePaths(SelectionPath node, string newPath)
        {
            bool changed = false;
            var selection = Selections.SingleOrDefault(x => x.Path == node.OriginalPath);
            if (selection != null && selection.Path != newPath)
            {
                selection.Path = newPath;
                changed = true;
            }

            node.OriginalPath = newPath;
            foreach (SelectionPath child in node.Children)
            {
                changed |= UpdatePaths(child, Path.Join(newPath, child.Name));
            }

            return changed;
        }

        /// <summary>
        /// Drops the entries for the node and every descendant, reporting whether any entry was
        /// removed.
        /// </summary>
        private bool RemoveSelections(SelectionPath node)
        {
            bool removed = false;
            var selection = Selections.SingleOrDefault(x => x.Path == node.OriginalPath);
            if (selection != null)
            {
                Selections.Remove(selection);
                removed = true;
            }

            foreach (SelectionPath child in node.Children)
            {
                removed |= RemoveSelections(child);
            }

            return removed;
        }

        private void DeleteItem(TreeListCommandEventArgs args)
        {
            SelectionPath arg = args.Item as SelectionPath;
            
            SelectionPath foundParent = rootTreeViewItems.FindChildByPath(arg.OriginalPath);

            if (foundParent == null)
            {
                return;
            }

            SelectionPath parent = foundParent.Parent;
            // Nodes built by Add have the wrapper as parent, whose Children is the root list, so
            // both branches detach root-level nodes from the same list.
            if (parent == null)
            {
                rootTreeViewItems.Remove(foundParent);
            }
            else
            {
                parent.Children.Remove(foundParent);
            }

            if (RemoveSelections(foundParent))
            {
                SelectionsChanged.InvokeAsync(Selections);
            }
        }

        private async Task AddItemAsync(TreeListCommandEventArgs args)
        {
            // Putting the tree list into insert mode with a blank node; CreateItem receives it
            // once the user saves.
            var state = new TreeListState<SelectionPath>
            {
                InsertedItem = new SelectionPath() { Parent = parentRootTreeViewItems }
            };

            await treeList.SetStateAsync(state);
        }

        private async Task AddChildItemAsync(TreeListCommandEventArgs args)
        {
            SelectionPath item = args.Item as SelectionPath;

            TreeListState<SelectionPath> state = new TreeListState<SelectionPath>
            {
                ParentItem = item,
                InsertedItem = new SelectionPath() { Parent = item }
            };

            await treeList.SetStateAsync(state);
        }

        private void OnCheckChanged(object item)
        {
            var selectionPath = item as SelectionPath;
            // Intermediate folders created only as prefixes of a longer path have no entry of
            // their own, so toggling them leaves Selections untouched.
            var selection = Selections.SingleOrDefault(x => x.Path == selectionPath.OriginalPath);
            if (selection != null)
            {
                selection.Type = (selectionPath.Checked ?? true ? '+' : '-');
                SelectionsChanged.InvokeAsync(Selections);
            }
        }
    }
}
