// Stands in for Telerik UI for Blazor's TelerikGrid and its columns, command buttons, settings, state and event
// arguments. Data comes from OnRead (handed a DataSourceRequest with the page, sorts and filters) or from Data, which
// the grid filters, sorts and pages in memory.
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
    public class GridReadEventArgs
    {
        public DataSourceRequest Request { get; set; }
        public IEnumerable Data { get; set; }
        public int Total { get; set; }
    }

    public class GridCommandEventArgs
    {
        public object Item { get; set; }
        public bool IsNew { get; set; }
        public bool IsCancelled { get; set; }
    }

    public class GridRowClickEventArgs
    {
        public object Item { get; set; }
        public EventArgs EventArgs { get; set; }
        public bool ShouldRender { get; set; }
    }

    public class GridCellRenderEventArgs
    {
        public object Item { get; set; }
        public string Class { get; set; }
    }

    public class GridColumnState
    {
        public int Index { get; set; }
        public string Field { get; set; }
        public bool? Visible { get; set; }
        public string Width { get; set; }
    }

    public class GridState<TItem>
    {
        public ICollection<SortDescriptor> SortDescriptors { get; set; } = new List<SortDescriptor>();
        public ICollection<IFilterDescriptor> FilterDescriptors { get; set; } = new List<IFilterDescriptor>();
        public int? Page { get; set; }
        public int? PageSize { get; set; }
        public TItem EditItem { get; set; }
        public TItem OriginalEditItem { get; set; }
        public TItem InsertedItem { get; set; }
        public ICollection<TItem> SelectedItems { get; set; } = new List<TItem>();
        public ICollection<GridColumnState> ColumnStates { get; set; } = new List<GridColumnState>();
    }

    public class GridStateEventArgs<TItem>
    {
        public GridState<TItem> GridState { get; set; }
    }

    public class TelerikGrid<TItem> : DataListBase<TItem>
    {
        private List<TItem> pageItems = new List<TItem>();
        private int total;
        private readonly HashSet<object> expanded = new HashSet<object>();
        private bool initialized;

        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public EventCallback<GridReadEventArgs> OnRead { get; set; }
        [Parameter] public EventCallback<GridStateEventArgs<TItem>> OnStateInit { get; set; }
        [Parameter] public EventCallback<GridCommandEventArgs> OnCreate { get; set; }
        [Parameter] public EventCallback<GridCommandEventArgs> OnUpdate { get; set; }
        [Parameter] public EventCallback<GridCommandEventArgs> OnDelete { get; set; }
        [Parameter] public EventCallback<GridCommandEventArgs> OnEdit { get; set; }
        [Parameter] public EventCallback<GridCommandEventArgs> OnCancel { get; set; }
        [Parameter] public EventCallback<GridCommandEventArgs> OnAdd { get; set; }
        [Parameter] public EventCallback<GridRowClickEventArgs> OnRowClick { get; set; }
        [Parameter] public EventCallback<GridRowClickEventArgs> OnRowDoubleClick { get; set; }
        [Parameter] public EventCallback<int> OnPageSizeChanged { get; set; }
        [Parameter] public GridEditMode EditMode { get; set; }
        [Parameter] public GridFilterMode FilterMode { get; set; }
        [Parameter] public GridSelectionMode SelectionMode { get; set; }
        [Parameter] public bool EnableLoaderContainer { get; set; } = true;
        [Parameter] public bool ShowPager { get; set; } = true;
        [Parameter] public RenderFragment<TItem> DetailTemplate { get; set; }
        [Parameter] public RenderFragment GridColumns { get; set; }
        [Parameter] public RenderFragment GridSettings { get; set; }
        [Parameter] public RenderFragment GridToolBar { get; set; }
        [Parameter] public RenderFragment GridToolBarTemplate { get; set; }
        [Parameter] public RenderFragment GridExport { get; set; }

        protected override bool MultipleSelection => SelectionMode == GridSelectionMode.Multiple;
        protected override bool SingleSelection => SelectionMode == GridSelectionMode.Single;
        protected override bool FilterMenuEnabled => FilterMode != GridFilterMode.None;
        protected override RenderFragment ColumnsFragment => GridColumns;
        protected override RenderFragment SettingsFragment => GridSettings;
        protected override RenderFragment ToolBarFragment => GridToolBarTemplate ?? GridToolBar;
        protected override RenderFragment ExportFragment => GridExport;
        protected override int TotalCount => total;

        protected override async Task OnParametersSetAsync()
        {
            base.OnParametersSet();
            if (!initialized)
            {
                initialized = true;
                var args = new GridStateEventArgs<TItem> { GridState = new GridState<TItem>() };
                await OnStateInit.InvokeAsync(args);
                ApplyState(args.GridState);
                await ReloadAsync();
            }
            else if (!OnRead.HasDelegate)
            {
                await ReloadAsync();
            }
        }

        public GridState<TItem> GetState()
        {
            return new GridState<TItem>
            {
                SortDescriptors = Sorts.Select(x => new SortDescriptor { Member = x.Member, SortDirection = x.SortDirection }).ToList(),
                FilterDescriptors = ColumnFilters.Values.Cast<IFilterDescriptor>().ToList(),
                Page = CurrentPage,
                PageSize = CurrentPageSize,
                EditItem = EditItem,
                OriginalEditItem = OriginalEditItem,
                InsertedItem = InsertedItem,
                SelectedItems = Selected.ToList(),
                ColumnStates = Columns.Select((c, i) => new GridColumnState { Index = i, Field = c.Field, Visible = c.Visible, Width = c.Width }).ToList()
            };
        }

        public async Task SetStateAsync(GridState<TItem> state)
        {
            ApplyState(state);
            await ReloadAsync();
            StateHasChanged();
        }

        /// <summary>
        /// Only sorts, composite filters, page, page size and the edit or insert item are applied;
        /// ColumnStates and SelectedItems are never read here, whereas Telerik's grid restores
        /// column visibility and width and the selection from the state.
        /// </summary>
        private void ApplyState(GridState<TItem> state)
        {
            if (state == null)
            {
                return;
            }

            Sorts.Clear();
            Sorts.AddRange(state.SortDescriptors ?? Enumerable.Empty<SortDescriptor>());
            ColumnFilters.Clear();
            foreach (var composite in (state.FilterDescriptors ?? Enumerable.Empty<IFilterDescriptor>()).OfType<CompositeFilterDescriptor>())
            {
                var member = FirstMember(composite);
                if (member != null)
                {
                    ColumnFilters[member] = composite;
                }
            }

            CurrentPage = state.Page ?? CurrentPage;
            CurrentPageSize = state.PageSize ?? CurrentPageSize;
            if (state.InsertedItem != null)
            {
                BeginEdit(default(TItem), default(TItem), state.InsertedItem, null);
            }
            else if (state.OriginalEditItem != null)
            {
                BeginEdit(state.OriginalEditItem, state.EditItem ?? Copy(state.OriginalEditItem), default(TItem), null);
            }
            else
            {
                EndEdit();
            }
        }

        private static string FirstMember(IFilterDescriptor descriptor)
        {
            return descriptor is FilterDescriptor filter ? filter.Member
                : ((CompositeFilterDescriptor)descriptor).FilterDescriptors.Select(FirstMember).FirstOrDefault(x => x != null);
        }

        private DataSourceRequest Request(bool allPages)
        {
            return new DataSourceRequest
            {
                Page = allPages ? 1 : CurrentPage,
                PageSize = allPages ? 0 : CurrentPageSize,
                Sorts = Sorts.ToList(),
                Filters = RequestFilters()
            };
        }

        protected override async Task ReloadAsync()
        {
            var (items, count) = await ReadAsync(Request(false));
            pageItems = items;
            total = count;
        }

        private async Task<(List<TItem> Items, int Total)> ReadAsync(DataSourceRequest request)
        {
            if (OnRead.HasDelegate)
            {
                var args = new GridReadEventArgs { Request = request };
                Loading = EnableLoaderContainer;
                try
                {
                    await OnRead.InvokeAsync(args);
                }
                finally
                {
                    Loading = false;
                }

                return ((args.Data ?? new List<TItem>()).Cast<TItem>().ToList(), args.Total);
            }

            var all = Query(Data ?? Enumerable.Empty<TItem>(), request.Filters, request.Sorts).ToList();
            var page = request.PageSize > 0 ? all.Skip((Math.Max(request.Page, 1) - 1) * request.PageSize).Take(request.PageSize).ToList() : all;
            return (page, all.Count);
        }

        protected override async Task<List<TItem>> AllRowsAsync()
        {
            return (await ReadAsync(Request(true))).Items;
        }

        protected override List<(TItem Item, int Level, bool HasChildren)> PageRows()
        {
            return pageItems.Where(x => !Equals(x, InsertedItem)).Select(x => (x, 0, false)).ToList();
        }

        protected override async Task InvokeCommandEventAsync(string command, object item, object parent, bool isNew, object commandArgs)
        {
            var args = commandArgs as GridCommandEventArgs ?? new GridCommandEventArgs();
            args.Item = item;
            args.IsNew = isNew;
            switch (command)
            {
                case "Add": await OnAdd.InvokeAsync(args); break;
                case "Edit": await OnEdit.InvokeAsync(args); break;
                case "Cancel": await OnCancel.InvokeAsync(args); break;
                case "Create": await OnCreate.InvokeAsync(args); break;
                case "Update": await OnUpdate.InvokeAsync(args); break;
                case "Delete": await OnDelete.InvokeAsync(args); break;
            }
        }

        protected override async Task ClickRowAsync(TItem item, MouseEventArgs e, bool doubleClick)
        {
            var args = new GridRowClickEventArgs { Item = item, EventArgs = e, ShouldRender = true };
            if (doubleClick)
            {
                await OnRowDoubleClick.InvokeAsync(args);
                return;
            }

            await OnRowClick.InvokeAsync(args);
            if (EditMode == GridEditMode.Incell && !IsEditing(item) && Columns.Any(c => c.Editable && !string.IsNullOrEmpty(c.Field) && !c.IsCommandColumn))
            {
                await CommandAsync("Edit", item, null);
                return;
            }

            bool checkBoxOnly = Columns.OfType<GridCheckboxColumn>().Any(c => c.CheckBoxOnlySelection);
            if ((SingleSelection || MultipleSelection) && !checkBoxOnly)
            {
                await SelectAsync(item, !Selected.Contains(item));
            }
        }

        protected override void RenderExtraHeaderCell(RenderTreeBuilder builder)
        {
            if (DetailTemplate != null)
            {
                builder.OpenElement(0, "th");
                builder.AddAttribute(1, "class", "k-hierarchy-cell k-header");
                builder.CloseElement();
            }
        }

        protected override void RenderExpander(RenderTreeBuilder builder, TItem item, int level, bool hasChildren)
        {
            if (DetailTemplate != null)
            {
                bool open = expanded.Contains(item);
                builder.OpenElement(0, "td");
                builder.AddAttribute(1, "class", "k-hierarchy-cell");
                builder.OpenElement(2, "a");
                builder.AddAttribute(3, "href", "javascript:void(0)");
                builder.AddAttribute(4, "class", "k-icon k-font-icon " + (open ? "k-i-minus" : "k-i-plus"));
                builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    if (!expanded.Remove(item))
                    {
                        expanded.Add(item);
                    }
                }));
                builder.AddEventStopPropagationAttribute(6, "onclick", true);
                builder.AddContent(7, open ? "\u2212" : "+");
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        protected override void RenderDetailRow(RenderTreeBuilder builder, TItem item, int columnCount)
        {
            if (DetailTemplate != null && expanded.Contains(item))
            {
                builder.OpenElement(0, "tr");
                builder.AddAttribute(1, "class", "k-detail-row");
                builder.OpenElement(2, "td");
                builder.AddAttribute(3, "colspan", columnCount);
                builder.AddContent(4, DetailTemplate(item));
                builder.CloseElement();
                builder.CloseElement();
            }
        }
    }

    public class GridColumn : DataListColumn
    {
    }

    public class GridCheckboxColumn : DataListColumn
    {
        [Parameter] public bool SelectAll { get; set; }
        [Parameter] public bool CheckBoxOnlySelection { get; set; }
        [Parameter] public Action<GridCellRenderEventArgs> OnCellRender { get; set; }

        internal override bool IsCheckboxColumn => true;
    }

    public class GridCommandColumn : DataListColumn
    {
        [Parameter] public RenderFragment<object> ChildContent { get; set; }

        internal override bool IsCommandColumn => true;
        internal override RenderFragment<object> CommandContent => ChildContent;
    }

    public class GridCommandButton : DataListCommandButton
    {
        [Parameter] public EventCallback<GridCommandEventArgs> OnClick { get; set; }

        protected override async Task ClickAsync()
        {
            var args = new GridCommandEventArgs { Item = Row?.Item, IsNew = Row?.IsNew ?? false };
            await OnClick.InvokeAsync(args);
            if (!args.IsCancelled && Command != null)
            {
                await Host.CommandAsync(Command, Row?.Item, args);
            }
        }
    }

    public class GridPagerSettings : DataListPagerSettings
    {
    }

    public class GridValidationSettings : ComponentBase
    {
        [CascadingParameter] public IDataListHost Host { get; set; }
        [Parameter] public RenderFragment ValidatorTemplate { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetValidatorTemplate(ValidatorTemplate);
        }
    }

    /// <summary>
    /// MaxHeight and MaxWidth are accepted but unused, and the component renders nothing; in
    /// Telerik's grid they limit the size of the popup edit form.
    /// </summary>
    public class GridPopupEditSettings : ComponentBase
    {
        [Parameter] public string MaxHeight { get; set; }
        [Parameter] public string MaxWidth { get; set; }
    }

    public class GridExcelExport : ComponentBase
    {
        [CascadingParameter] public IDataListHost Host { get; set; }
        [Parameter] public bool AllPages { get; set; }
        [Parameter] public string FileName { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetExport(false, AllPages, FileName);
        }
    }

    public class GridExportToCsv : ComponentBase
    {
        [CascadingParameter] public IDataListHost Host { get; set; }
        [Parameter] public bool AllPages { get; set; }
        [Parameter] public string FileName { get; set; }

        protected override void OnParametersSet()
        {
            Host?.SetExport(true, AllPages, FileName);
        }
    }

    public class GridBeforeSpreadsheetExportEventArgs<TColumn>
    {
        public List<TColumn> Columns { get; set; } = new List<TColumn>();
    }

    public class GridBeforeCsvExportEventArgs : GridBeforeSpreadsheetExportEventArgs<Grid.GridCsvExportColumn>
    {
    }

    public class GridBeforeExcelExportEventArgs : GridBeforeSpreadsheetExportEventArgs<Grid.GridExcelExportColumn>
    {
    }
}

namespace Telerik.Blazor.Components.Grid
{
    public class GridSpreadsheetExportColumn
    {
        public string Field { get; set; }
        public string Title { get; set; }
    }

    public class GridCsvExportColumn : GridSpreadsheetExportColumn
    {
    }

    public class GridExcelExportColumn : GridSpreadsheetExportColumn
    {
    }
}
