// Stands in for Telerik UI for Blazor's TelerikTreeList: hierarchical rows from flat data (IdField/ParentIdField) or
// nested data (ItemsField), expandable, sortable and filterable per level, pageable, with inline editing through
// command buttons and row drag and drop (OnRowDrop).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.DataSource;

namespace Telerik.Blazor.Components
{
    public class TreeListCommandEventArgs
    {
        public object Item { get; set; }
        public object ParentItem { get; set; }
        public bool IsNew { get; set; }
        public bool IsCancelled { get; set; }
    }

    public class TreeListRowClickEventArgs
    {
        public object Item { get; set; }
        public EventArgs EventArgs { get; set; }
    }

    public class TreeListRowDropEventArgs<TItem>
    {
        public TItem Item { get; set; }
        public TItem DestinationItem { get; set; }
        public IEnumerable<TItem> Items { get; set; }
    }

    public class TreeListState<TItem>
    {
        public TItem InsertedItem { get; set; }
        public TItem ParentItem { get; set; }
        public TItem EditItem { get; set; }
        public TItem OriginalEditItem { get; set; }
        public ICollection<SortDescriptor> SortDescriptors { get; set; }
    }

    public class TelerikTreeList<TItem> : DataListBase<TItem>
    {
        private readonly HashSet<object> expanded = new HashSet<object>();
        private List<(TItem Item, int Level, bool HasChildren)> visibleRows = new List<(TItem, int, bool)>();
        private TItem dragged;

        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public string IdField { get; set; } = "Id";
        [Parameter] public string ParentIdField { get; set; } = "ParentId";
        [Parameter] public string ItemsField { get; set; }
        [Parameter] public TreeListEditMode EditMode { get; set; }
        [Parameter] public TreeListFilterMode FilterMode { get; set; }
        [Parameter] public TreeListSelectionMode SelectionMode { get; set; }
        [Parameter] public bool RowDraggable { get; set; }
        [Parameter] public EventCallback<TreeListCommandEventArgs> OnCreate { get; set; }
        [Parameter] public EventCallback<TreeListCommandEventArgs> OnUpdate { get; set; }
        [Parameter] public EventCallback<TreeListCommandEventArgs> OnDelete { get; set; }
        [Parameter] public EventCallback<TreeListCommandEventArgs> OnEdit { get; set; }
        [Parameter] public EventCallback<TreeListCommandEventArgs> OnCancel { get; set; }
        [Parameter] public EventCallback<TreeListRowClickEventArgs> OnRowClick { get; set; }
        [Parameter] public EventCallback<TreeListRowClickEventArgs> OnRowDoubleClick { get; set; }
        [Parameter] public EventCallback<TreeListRowDropEventArgs<TItem>> OnRowDrop { get; set; }
        [Parameter] public RenderFragment TreeListColumns { get; set; }
        [Parameter] public RenderFragment TreeListSettings { get; set; }
        [Parameter] public RenderFragment TreeListToolBar { get; set; }
        [Parameter] public RenderFragment TreeListToolBarTemplate { get; set; }

        protected override bool MultipleSelection => SelectionMode == TreeListSelectionMode.Multiple;
        protected override bool SingleSelection => SelectionMode == TreeListSelectionMode.Single;
        protected override bool FilterMenuEnabled => FilterMode != TreeListFilterMode.None;
        protected override RenderFragment ColumnsFragment => TreeListColumns;
        protected override RenderFragment SettingsFragment => TreeListSettings;
        protected override RenderFragment ToolBarFragment => TreeListToolBarTemplate ?? TreeListToolBar;
        protected override int TotalCount => visibleRows.Count;

        protected override async Task OnParametersSetAsync()
        {
            base.OnParametersSet();
            await ReloadAsync();
        }

        public TreeListState<TItem> GetState()
        {
            // GetState fills only the inserted, edit and original edit items and the sorts.
            // ParentItem, expanded rows, filters and page stay unset, unlike Telerik, whose tree
            // list state also carries these.
            return new TreeListState<TItem> { InsertedItem = InsertedItem, EditItem = EditItem, OriginalEditItem = OriginalEditItem, SortDescriptors = Sorts.ToList() };
        }

        public async Task SetStateAsync(TreeListState<TItem> state)
        {
            if (state.SortDescriptors != null)
            {
                Sorts.Clear();
                Sorts.AddRange(state.SortDescriptors);
            }

            if (state.InsertedItem != null)
            {
                if (state.ParentItem != null)
                {
                    expanded.Add(state.ParentItem);
                }

                BeginEdit(default(TItem), default(TItem), state.InsertedItem, state.ParentItem);
            }
            else if (state.OriginalEditItem != null)
            {
                BeginEdit(state.OriginalEditItem, state.EditItem ?? Copy(state.OriginalEditItem), default(TItem), null);
            }
            else
            {
                EndEdit();
            }

            await ReloadAsync();
            StateHasChanged();
        }

        private IEnumerable<TItem> Children(TItem item)
        {
            if (!string.IsNullOrEmpty(ItemsField))
            {
                return ((Values.Read(item, ItemsField) as IEnumerable) ?? Enumerable.Empty<TItem>()).Cast<TItem>();
            }

            var id = Values.Read(item, IdField);
            return (Data ?? Enumerable.Empty<TItem>()).Where(x => id != null && Equals(Values.Read(x, ParentIdField), id));
        }

        private IEnumerable<TItem> Roots()
        {
            var data = (Data ?? Enumerable.Empty<TItem>()).ToList();
            if (!string.IsNullOrEmpty(ItemsField))
            {
                return data;
            }

            var ids = new HashSet<object>(data.Select(x => Values.Read(x, IdField)).Where(x => x != null));
            return data.Where(x => Values.Read(x, ParentIdField) == null || !ids.Contains(Values.Read(x, ParentIdField)));
        }

        /// <summary>An item shows when it or one of its descendants passes the filters.</summary>
        private bool Shows(TItem item, List<IFilterDescriptor> filters)
        {
            return Query(new[] { item }, filters, Sorts).Any() || Children(item).Any(x => Shows(x, filters));
        }

        private void Flatten(IEnumerable<TItem> items, int level, List<IFilterDescriptor> filters, List<(TItem, int, bool)> rows)
        {
            foreach (var item in Query(items.Where(x => Shows(x, filters)).ToList(), Enumerable.Empty<IFilterDescriptor>(), Sorts))
            {
                bool hasChildren = Children(item).Any();
                rows.Add((item, level, hasChildren));
                if (hasChildren && (expanded.Contains(item) || filters.Count > 0))
                {
                    Flatten(Children(item), level + 1, filters, rows);
                }
            }
        }

        protected override Task ReloadAsync()
        {
            var rows = new List<(TItem, int, bool)>();
            Flatten(Roots(), 0, RequestFilters(), rows);
            visibleRows = rows;
            return Task.CompletedTask;
        }

        protected override Task<List<TItem>> AllRowsAsync()
        {
            return Task.FromResult(visibleRows.Select(x => x.Item).ToList());
        }

        protected override List<(TItem Item, int Level, bool HasChildren)> PageRows()
        {
            var rows = visibleRows.Where(x => !Equals(x.Item, InsertedItem));
            return (CurrentPageSize > 0 ? rows.Skip((CurrentPage - 1) * CurrentPageSize).Take(CurrentPageSize) : rows).ToList();
        }

        protected override async Task InvokeCommandEventAsync(string command, object item, object parent, bool isNew, object commandArgs)
        {
            var args = commandArgs as TreeListCommandEventArgs ?? new TreeListCommandEventArgs();
            args.Item = item;
            args.ParentItem = parent;
            args.IsNew = isNew;
            switch (command)
            {
                case "Edit": await OnEdit.InvokeAsync(args); break;
                case "Cancel": await OnCancel.InvokeAsync(args); break;
                case "Create": await OnCreate.InvokeAsync(args); break;
                case "Update": await OnUpdate.InvokeAsync(args); break;
                case "Delete": await OnDelete.InvokeAsync(args); break;
            }
        }

        protected override async Task ClickRowAsync(TItem item, MouseEventArgs e, bool doubleClick)
        {
            var args = new TreeListRowClickEventArgs { Item = item, EventArgs = e };
            if (doubleClick)
            {
                await OnRowDoubleClick.InvokeAsync(args);
                return;
            }

            await OnRowClick.InvokeAsync(args);
            if (SingleSelection || MultipleSelection)
            {
                await SelectAsync(item, !Selected.Contains(item));
            }
        }

        protected override void AddRowAttributes(RenderTreeBuilder builder, TItem item)
        {
            if (RowDraggable)
            {
                builder.AddAttribute(0, "draggable", "true");
                builder.AddAttribute(1, "ondragstart", EventCallback.Factory.Create<DragEventArgs>(this, () => dragged = item));
                builder.AddAttribute(2, "ondragover", EventCallback.Factory.Create<DragEventArgs>(this, () => { }));
                builder.AddEventPreventDefaultAttribute(3, "ondragover", true);
                builder.AddAttribute(4, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, async () =>
                {
                    if (dragged != null && !Equals(dragged, item))
                    {
                        await OnRowDrop.InvokeAsync(new TreeListRowDropEventArgs<TItem> { Item = dragged, DestinationItem = item, Items = new[] { dragged } });
                        await ReloadAsync();
                    }

                    dragged = default(TItem);
                }));
                builder.AddEventPreventDefaultAttribute(5, "ondrop", true);
            }
        }

        protected override void RenderIndent(RenderTreeBuilder builder, DataListColumn column, TItem item, int level, bool hasChildren)
        {
            if (!(column is TreeListColumn treeListColumn) || !treeListColumn.Expandable)
            {
                return;
            }

            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "k-treelist-indent");
            builder.AddAttribute(2, "style", $"display: inline-block; width: {level * 1.5}em;");
            builder.CloseElement();
            bool open = expanded.Contains(item);
            builder.OpenElement(3, "a");
            builder.AddAttribute(4, "href", "javascript:void(0)");
            builder.AddAttribute(5, "class", "k-treelist-toggle k-icon k-font-icon " + (hasChildren ? open ? "k-i-caret-alt-down" : "k-i-caret-alt-right" : "k-i-none"));
            builder.AddAttribute(6, "style", "display: inline-block; width: 1.2em; text-decoration: none;");
            if (hasChildren)
            {
                builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    // A toggle only flips the row in the local expanded set and reloads. No expand
                    // or collapse event is raised, unlike Telerik's tree list, which fires
                    // OnExpand and OnCollapse.
                    if (!expanded.Remove(item))
                    {
                        expanded.Add(item);
                    }

                    await ReloadAsync();
                }));
                builder.AddEventStopPropagationAttribute(8, "onclick", true);
                builder.AddContent(9, open ? "\u25BE" : "\u25B8");
            }

            builder.CloseElement();
        }
    }

    public class TreeListColumn : DataListColumn
    {
        [Parameter] public bool Expandable { get; set; }
    }

    public class TreeListCommandColumn : DataListColumn
    {
        [Parameter] public RenderFragment<object> ChildContent { get; set; }

        internal override bool IsCommandColumn => true;
        internal override RenderFragment<object> CommandContent => ChildContent;
    }

    public class TreeListCommandButton : DataListCommandButton
    {
        [Parameter] public EventCallback<TreeListCommandEventArgs> OnClick { get; set; }

        protected override async Task ClickAsync()
        {
            var args = new TreeListCommandEventArgs { Item = Row?.Item, ParentItem = Row?.ParentItem, IsNew = Row?.IsNew ?? false };
            await OnClick.InvokeAsync(args);
            if (!args.IsCancelled && Command != null)
            {
                await Host.CommandAsync(Command, Row?.Item, args);
            }
        }
    }

    public class TreeListPagerSettings : DataListPagerSettings
    {
    }
}
