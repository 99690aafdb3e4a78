// Stands in for what Telerik UI for Blazor's TelerikGrid and TelerikTreeList share: columns that register with their
// list, command buttons (Add/Edit/Save/Cancel/Delete, exports and custom clicks), sorting by header click, a filter menu
// per column building CompositeFilterDescriptors, a pager, row selection, and editing of a copy of the row through an
// EditContext. Rendered as a plain <table>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Common;
using Microsoft.JSInterop;
using Telerik.DataSource;

namespace Telerik.Blazor.Components
{
    public class FilterListOperator
    {
        public string Text { get; set; }
        public FilterOperator Operator { get; set; }
    }

    public class FilterMenuTemplateContext
    {
        public CompositeFilterDescriptor FilterDescriptor { get; set; }
    }

    /// <summary>The list a column, button or settings component sits in.</summary>
    public interface IDataListHost
    {
        void AddColumn(DataListColumn column);
        void RemoveColumn(DataListColumn column);
        void ColumnChanged();
        void ApplyPagerSettings(int buttonCount, List<int?> pageSizes);
        void SetExport(bool csv, bool allPages, string fileName);
        void SetValidatorTemplate(RenderFragment validatorTemplate);
        Task CommandAsync(string command, object item, object commandArgs);
        bool IsEditing(object item);
    }

    /// <summary>The row a command button renders in (null in a toolbar).</summary>
    public class DataListRow
    {
        public object Item { get; set; }
        public object ParentItem { get; set; }
        public bool IsNew { get; set; }
        public bool IsEditing { get; set; }
    }

    public abstract class DataListColumn : ComponentBase, IDisposable
    {
        [CascadingParameter] public IDataListHost Host { get; set; }
        [Parameter] public string Field { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public bool Sortable { get; set; } = true;
        [Parameter] public bool Filterable { get; set; } = true;
        [Parameter] public bool Editable { get; set; } = true;
        /// <summary>
        /// Resizable and VisibleInColumnChooser on a column are never read by this stub. Telerik
        /// uses them for drag-resizing and for the column chooser.
        /// </summary>
        [Parameter] public bool Resizable { get; set; } = true;
        [Parameter] public bool VisibleInColumnChooser { get; set; } = true;
        [Parameter] public RenderFragment<object> Template { get; set; }
        [Parameter] public RenderFragment<object> EditorTemplate { get; set; }
        [Parameter] public RenderFragment<FilterMenuTemplateContext> FilterMenuTemplate { get; set; }
        [Parameter] public List<FilterListOperator> FilterOperators { get; set; }
        [Parameter] public FilterOperator? DefaultFilterOperator { get; set; }
        [Parameter] public string HeaderClass { get; set; }

        internal virtual bool IsCommandColumn => false;
        internal virtual bool IsCheckboxColumn => false;
        internal virtual RenderFragment<object> CommandContent => null;

        private bool? renderedVisible;

        protected override void OnInitialized()
        {
            Host?.AddColumn(this);
        }

        /// <summary>The list draws the columns, so it redraws when one is shown or hidden.</summary>
        protected override void OnParametersSet()
        {
            if (renderedVisible.HasValue && renderedVisible != Visible)
            {
                Host?.ColumnChanged();
            }

            renderedVisible = Visible;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }

        public void Dispose()
        {
            Host?.RemoveColumn(this);
        }
    }

    public abstract class DataListCommandButton : ComponentBase
    {
        [CascadingParameter] public IDataListHost Host { get; set; }
        [CascadingParameter] public DataListRow Row { get; set; }
        [Parameter] public string Command { get; set; }
        [Parameter] public object Icon { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public bool ShowInEdit { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string ThemeColor { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected abstract Task ClickAsync();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Row != null && Row.IsEditing != ShowInEdit)
            {
                return;
            }

            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "title", Title);
            builder.AddAttribute(4, "data-command", Command);
            builder.AddAttribute(5, "class", $"k-button k-button-md k-button-solid-{ThemeColor ?? "base"} k-grid-{(Command ?? "custom").ToLowerInvariant()} {Class}");
            builder.AddAttribute(6, "disabled", !Enabled);
            builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ClickAsync));
            Icons.Render(builder, 8, Icon);
            builder.AddContent(10, ChildContent);
            builder.CloseElement();
        }
    }

    public abstract class DataListPagerSettings : ComponentBase
    {
        [CascadingParameter] public IDataListHost Host { get; set; }
        /// <summary>
        /// InputType is never read in this stub. In Telerik it switches the pager between numbered
        /// page buttons and a page-number input box.
        /// </summary>
        [Parameter] public PagerInputType InputType { get; set; }
        [Parameter] public List<int?> PageSizes { get; set; }
        [Parameter] public int ButtonCount { get; set; } = 10;

        protected override void OnParametersSet()
        {
            Host?.ApplyPagerSettings(ButtonCount, PageSizes);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }
    }

    public abstract class DataListBase<TItem> : ComponentBase, IDataListHost
    {
        internal readonly List<DataListColumn> Columns = new List<DataListColumn>();
        internal readonly Dictionary<string, CompositeFilterDescriptor> ColumnFilters = new Dictionary<string, CompositeFilterDescriptor>();
        internal readonly List<SortDescriptor> Sorts = new List<SortDescriptor>();
        internal List<TItem> Selected = new List<TItem>();
        internal int CurrentPage = 1;
        internal int CurrentPageSize;
        internal List<int?> PageSizes;
        internal RenderFragment ValidatorTemplate;
        internal TItem EditItem;
        internal TItem OriginalEditItem;
        internal TItem InsertedItem;
        internal object InsertedParent;
        internal EditContext EditItemContext;
        internal string OpenFilterField;
        internal bool Loading;
        private bool exportCsvAllPages;
        private bool exportExcelAllPages;
        private string exportCsvFileName;
        private string exportExcelFileName;
        private bool pageSizeInitialized;

        [CascadingParameter] public DialogFactory Dialogs { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public bool Pageable { get; set; }
        [Parameter] public int PageSize { get; set; } = 10;
        [Parameter] public EventCallback<int> PageSizeChanged { get; set; }
        [Parameter] public bool Sortable { get; set; }
        /// <summary>
        /// Navigable, Resizable, Reorderable and ShowColumnMenu are accepted here but never read.
        /// In Telerik these turn on keyboard navigation, column resizing, column reordering and the
        /// column menu.
        /// </summary>
        [Parameter] public bool Navigable { get; set; }
        [Parameter] public bool Resizable { get; set; }
        [Parameter] public bool Reorderable { get; set; }
        [Parameter] public bool ShowColumnMenu { get; set; }
        [Parameter] public bool ConfirmDelete { get; set; }
        [Parameter] public IEnumerable<TItem> SelectedItems { get; set; }
        [Parameter] public EventCallback<IEnumerable<TItem>> SelectedItemsChanged { get; set; }

        protected abstract bool MultipleSelection { get; }
        protected abstract bool SingleSelection { get; }
        protected abstract bool FilterMenuEnabled { get; }
        protected abstract RenderFragment ColumnsFragment { get; }
        protected abstract RenderFragment SettingsFragment { get; }
        protected abstract RenderFragment ToolBarFragment { get; }
        protected virtual RenderFragment ExportFragment => null;
        protected abstract Task InvokeCommandEventAsync(string command, object item, object parent, bool isNew, object commandArgs);
        protected abstract Task ClickRowAsync(TItem item, MouseEventArgs e, bool doubleClick);

        /// <summary>The rows on the current page, with their tree level (0 for a grid).</summary>
        protected abstract List<(TItem Item, int Level, bool HasChildren)> PageRows();

        protected abstract int TotalCount { get; }

        protected abstract Task ReloadAsync();

        protected virtual void RenderExpander(RenderTreeBuilder builder, TItem item, int level, bool hasChildren)
        {
        }

        protected virtual void AddRowAttributes(RenderTreeBuilder builder, TItem item)
        {
        }

        protected override void OnParametersSet()
        {
            if (!pageSizeInitialized)
            {
                pageSizeInitialized = true;
                CurrentPageSize = Pageable ? PageSize : 0;
            }

            if (SelectedItems != null)
            {
                Selected = SelectedItems.ToList();
            }
        }

        public void AddColumn(DataListColumn column)
        {
            if (!Columns.Contains(column))
            {
                Columns.Add(column);
                InvokeAsync(StateHasChanged);
            }
        }

        public void RemoveColumn(DataListColumn column)
        {
            Columns.Remove(column);
        }

        public void ColumnChanged()
        {
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// buttonCount is ignored, and RenderPager draws only a previous and a next button. Telerik
        /// draws up to ButtonCount numbered page buttons.
        /// </summary>
        public void ApplyPagerSettings(int buttonCount, List<int?> pageSizes)
        {
            PageSizes = pageSizes;
        }

        public void SetExport(bool csv, bool allPages, string fileName)
        {
            if (csv)
            {
                exportCsvAllPages = allPages;
                exportCsvFileName = fileName;
            }
            else
            {
                exportExcelAllPages = allPages;
                exportExcelFileName = fileName;
            }
        }

        public void SetValidatorTemplate(RenderFragment validatorTemplate)
        {
            ValidatorTemplate = validatorTemplate;
        }

        public bool IsEditing(object item)
        {
            return item != null && (Equals(item, EditItem) || Equals(item, InsertedItem));
        }

        public void Rebind()
        {
            InvokeAsync(async () =>
            {
                await ReloadAsync();
                StateHasChanged();
            });
        }

        /// <summary>A copy of the row for editing, as Telerik edits a copy until Save.</summary>
        internal static TItem Copy(TItem item)
        {
            return item == null ? default(TItem) : (TItem)typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, null);
        }

        internal void BeginEdit(TItem original, TItem edited, TItem inserted, object parent)
        {
            OriginalEditItem = original;
            EditItem = edited;
            InsertedItem = inserted;
            InsertedParent = parent;
            object model = (object)inserted ?? edited;
            EditItemContext = model == null ? null : new EditContext(model);
        }

        internal void EndEdit()
        {
            BeginEdit(default(TItem), default(TItem), default(TItem), null);
        }

        public async Task CommandAsync(string command, object item, object commandArgs)
        {
            bool isNew = item != null && Equals(item, InsertedItem);
            switch (command)
            {
                case "Add":
                    await InvokeCommandEventAsync("Add", null, null, true, commandArgs);
                    BeginEdit(default(TItem), default(TItem), Activator.CreateInstance<TItem>(), null);
                    break;
                case "Edit":
                    await InvokeCommandEventAsync("Edit", item, null, false, commandArgs);
                    BeginEdit((TItem)item, Copy((TItem)item), default(TItem), null);
                    break;
                case "Cancel":
                    await InvokeCommandEventAsync("Cancel", item, InsertedParent, isNew, commandArgs);
                    EndEdit();
                    break;
                case "Save":
                    if (EditItemContext != null && !EditItemContext.Validate())
                    {
                        break;
                    }

                    await InvokeCommandEventAsync(isNew ? "Create" : "Update", item, InsertedParent, isNew, commandArgs);
                    EndEdit();
                    await ReloadAsync();
                    break;
                case "Delete":
                    if (ConfirmDelete && Dialogs != null && !await Dialogs.ConfirmAsync("Are you sure you want to delete this item?", "Delete"))
                    {
                        break;
                    }

                    await InvokeCommandEventAsync("Delete", item, null, false, commandArgs);
                    Selected.Remove((TItem)item);
                    await ReloadAsync();
                    break;
                case "CsvExport":
                case "ExcelExport":
                    await ExportAsync(command == "CsvExport");
                    break;
            }

            StateHasChanged();
        }

        /// <summary>Both exports write comma-separated values of the columns that have a Field.</summary>
        private async Task ExportAsync(bool csv)
        {
            bool allPages = csv ? exportCsvAllPages : exportExcelAllPages;
            var rows = allPages ? await AllRowsAsync() : PageRows().Select(x => x.Item).ToList();
            var columns = Columns.Where(c => !string.IsNullOrEmpty(c.Field) && !c.IsCommandColumn && !c.IsCheckboxColumn).ToList();
            var text = new StringBuilder();
            text.AppendLine(string.Join(",", columns.Select(c => Quote(c.Title ?? c.Field))));
            foreach (var row in rows)
            {
                text.AppendLine(string.Join(",", columns.Select(c => Quote(Values.Format(Values.Read(row, c.Field))))));
            }

            // The Excel export also gets a .csv name and CSV text here. Telerik's Excel export
            // writes an .xlsx workbook.
            string fileName = (csv ? exportCsvFileName : exportExcelFileName) ?? "Export";
            await JSRuntime.InvokeVoidAsync("telerikBlazor.saveFile", fileName + ".csv", Convert.ToBase64String(Encoding.UTF8.GetBytes(text.ToString())), "text/csv");
        }

        private static string Quote(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        protected abstract Task<List<TItem>> AllRowsAsync();

        internal async Task SelectAsync(TItem item, bool selected)
        {
            if (!MultipleSelection)
            {
                Selected.Clear();
            }

            Selected.Remove(item);
            if (selected)
            {
                Selected.Add(item);
            }

            await SelectedItemsChanged.InvokeAsync(Selected.ToList());
        }

        private async Task SelectAllAsync(bool selected)
        {
            foreach (var row in PageRows())
            {
                Selected.Remove(row.Item);
                if (selected)
                {
                    Selected.Add(row.Item);
                }
            }

            await SelectedItemsChanged.InvokeAsync(Selected.ToList());
        }

        /// <summary>The request's filters: each column's menu filter without the descriptors left empty.</summary>
        internal List<IFilterDescriptor> RequestFilters()
        {
            return ColumnFilters.Values.Select(Clean).Where(x => x != null).ToList();
        }

        private static IFilterDescriptor Clean(IFilterDescriptor descriptor)
        {
            if (descriptor is CompositeFilterDescriptor composite)
            {
                var children = composite.FilterDescriptors.Select(Clean).Where(x => x != null).ToList();
                if (children.Count == 0)
                {
                    return null;
                }

                var result = new CompositeFilterDescriptor { LogicalOperator = composite.LogicalOperator };
                children.ForEach(result.FilterDescriptors.Add);
                return result;
            }

            var filter = (FilterDescriptor)descriptor;
            bool needsValue = filter.Operator < FilterOperator.IsNull;
            if (needsValue && (filter.Value == null || (filter.Value is string text && text.Length == 0)))
            {
                return null;
            }

            return new FilterDescriptor(filter.Member, filter.Operator, filter.Value) { MemberType = filter.MemberType };
        }

        internal CompositeFilterDescriptor ColumnFilter(DataListColumn column)
        {
            if (!ColumnFilters.TryGetValue(column.Field, out var composite))
            {
                var type = MemberType(column.Field);
                var defaultOperator = column.DefaultFilterOperator
                    ?? column.FilterOperators?.FirstOrDefault()?.Operator
                    ?? (type == typeof(string) ? FilterOperator.Contains : FilterOperator.IsEqualTo);
                composite = new CompositeFilterDescriptor();
                // Each column's filter starts with a single condition, and the built-in menu edits
                // only that one condition. Telerik's default filter menu offers two conditions
                // joined by an And/Or choice.
                composite.FilterDescriptors.Add(new FilterDescriptor(column.Field, defaultOperator, null) { MemberType = type });
                ColumnFilters[column.Field] = composite;
            }

            return composite;
        }

        internal static Type MemberType(string field)
        {
            Type type = typeof(TItem);
            foreach (var name in (field ?? string.Empty).Split('.'))
            {
                type = type?.GetProperty(name)?.PropertyType;
            }

            return type;
        }

        private async Task SortAsync(DataListColumn column)
        {
            var existing = Sorts.FirstOrDefault(x => x.Member == column.Field);
            Sorts.Clear();
            if (existing == null)
            {
                Sorts.Add(new SortDescriptor { Member = column.Field, SortDirection = ListSortDirection.Ascending });
            }
            else if (existing.SortDirection == ListSortDirection.Ascending)
            {
                Sorts.Add(new SortDescriptor { Member = column.Field, SortDirection = ListSortDirection.Descending });
            }

            await ReloadAsync();
        }

        private async Task ApplyFilterAsync(DataListColumn column, bool clear)
        {
            if (clear)
            {
                ColumnFilters.Remove(column.Field);
            }

            OpenFilterField = null;
            CurrentPage = 1;
            await ReloadAsync();
        }

        private async Task GoToPageAsync(int page)
        {
            CurrentPage = page;
            await ReloadAsync();
        }

        private async Task ChangePageSizeAsync(ChangeEventArgs e)
        {
            CurrentPageSize = int.TryParse(e.Value as string, out var size) ? size : 0;
            CurrentPage = 1;
            await PageSizeChanged.InvokeAsync(CurrentPageSize);
            await ReloadAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var visibleColumns = Columns.Where(c => c.Visible).ToList();
            var rows = PageRows();
            if (InsertedItem != null)
            {
                int parentIndex = InsertedParent == null ? -1 : rows.FindIndex(r => Equals(r.Item, InsertedParent));
                rows.Insert(parentIndex + 1, (InsertedItem, parentIndex < 0 ? 0 : rows[parentIndex].Level + 1, false));
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", "k-grid " + Class);
            builder.AddAttribute(3, "style", (Height == null ? null : "height: " + Height + "; overflow: auto;") + (Width == null ? null : " width: " + Width));
            builder.OpenComponent<CascadingValue<IDataListHost>>(4);
            builder.AddAttribute(5, "Value", this);
            builder.AddAttribute(6, "IsFixed", true);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(inner =>
            {
                if (ToolBarFragment != null)
                {
                    inner.OpenElement(0, "div");
                    inner.AddAttribute(1, "class", "k-toolbar k-grid-toolbar");
                    inner.AddContent(2, ToolBarFragment);
                    inner.CloseElement();
                }

                inner.OpenElement(3, "div");
                inner.AddAttribute(4, "style", "display: none");
                inner.AddContent(5, SettingsFragment);
                inner.AddContent(6, ColumnsFragment);
                inner.AddContent(7, ExportFragment);
                inner.CloseElement();
                inner.OpenRegion(8);
                RenderTable(inner, visibleColumns, rows);
                inner.CloseRegion();
                if (Pageable)
                {
                    inner.OpenRegion(9);
                    RenderPager(inner);
                    inner.CloseRegion();
                }
            }));
            builder.CloseComponent();
            if (Loading)
            {
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "k-loader-container k-loader-container-md");
                builder.AddContent(10, "Loading...");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private void RenderTable(RenderTreeBuilder builder, List<DataListColumn> columns, List<(TItem Item, int Level, bool HasChildren)> rows)
        {
            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "k-grid-table k-table");
            builder.OpenElement(2, "thead");
            builder.OpenElement(3, "tr");
            RenderExtraHeaderCell(builder);
            foreach (var column in columns)
            {
                builder.OpenElement(4, "th");
                builder.SetKey(column);
                builder.AddAttribute(5, "class", "k-header " + column.HeaderClass);
                builder.AddAttribute(6, "style", column.Width == null ? null : "width: " + column.Width);
                builder.AddAttribute(7, "data-field", column.Field);
                if (column.IsCheckboxColumn && MultipleSelection && ((GridCheckboxColumn)column).SelectAll)
                {
                    bool all = rows.Count > 0 && rows.All(r => Selected.Contains(r.Item));
                    builder.OpenElement(8, "input");
                    builder.AddAttribute(9, "type", "checkbox");
                    builder.AddAttribute(10, "class", "k-checkbox");
                    builder.AddAttribute(11, "checked", all);
                    builder.AddAttribute(12, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => SelectAllAsync(!all)));
                    builder.CloseElement();
                }
                else if (Sortable && column.Sortable && !string.IsNullOrEmpty(column.Field) && !column.IsCommandColumn)
                {
                    var sort = Sorts.FirstOrDefault(x => x.Member == column.Field);
                    builder.OpenElement(13, "a");
                    builder.AddAttribute(14, "href", "javascript:void(0)");
                    builder.AddAttribute(15, "class", "k-link");
                    builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SortAsync(column)));
                    builder.AddContent(17, column.Title ?? column.Field);
                    builder.AddContent(18, sort == null ? null : sort.SortDirection == ListSortDirection.Ascending ? " \u25B2" : " \u25BC");
                    builder.CloseElement();
                }
                else
                {
                    builder.AddContent(19, column.Title ?? (column.IsCommandColumn ? null : column.Field));
                }

                if (FilterMenuEnabled && column.Filterable && !string.IsNullOrEmpty(column.Field) && !column.IsCommandColumn && !column.IsCheckboxColumn)
                {
                    bool active = RequestFilters().Any() && ColumnFilters.ContainsKey(column.Field);
                    builder.OpenElement(20, "button");
                    builder.AddAttribute(21, "type", "button");
                    builder.AddAttribute(22, "title", "Filter");
                    builder.AddAttribute(23, "class", "k-grid-filter-menu k-button k-button-flat" + (active ? " k-active" : string.Empty));
                    builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenFilterField = OpenFilterField == column.Field ? null : column.Field));
                    builder.AddContent(25, "\u2637");
                    builder.CloseElement();
                    if (OpenFilterField == column.Field)
                    {
                        builder.OpenRegion(26);
                        RenderFilterMenu(builder, column);
                        builder.CloseRegion();
                    }
                }

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(30, "tbody");
            if (rows.Count == 0)
            {
                builder.OpenElement(31, "tr");
                builder.AddAttribute(32, "class", "k-grid-norecords");
                builder.OpenElement(33, "td");
                builder.AddAttribute(34, "colspan", columns.Count + 1);
                builder.AddContent(35, "No records available.");
                builder.CloseElement();
                builder.CloseElement();
            }

            foreach (var row in rows)
            {
                bool editing = IsEditing(row.Item);
                var context = new DataListRow { Item = editing && EditItem != null && !Equals(row.Item, InsertedItem) ? EditItem : row.Item, IsEditing = editing, IsNew = Equals(row.Item, InsertedItem), ParentItem = Equals(row.Item, InsertedItem) ? InsertedParent : null };
                builder.OpenElement(40, "tr");
                builder.SetKey(row.Item);
                builder.AddAttribute(41, "class", "k-master-row" + (Selected.Contains(row.Item) ? " k-selected" : string.Empty) + (editing ? " k-grid-edit-row" : string.Empty));
                builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ClickRowAsync(row.Item, e, false)));
                builder.AddAttribute(43, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ClickRowAsync(row.Item, e, true)));
                AddRowAttributes(builder, row.Item);
                builder.OpenComponent<CascadingValue<DataListRow>>(44);
                builder.AddAttribute(45, "Value", context);
                builder.AddAttribute(46, "ChildContent", (RenderFragment)(cells =>
                {
                    cells.OpenRegion(0);
                    RenderExpander(cells, row.Item, row.Level, row.HasChildren);
                    cells.CloseRegion();
                    bool first = true;
                    foreach (var column in columns)
                    {
                        cells.OpenRegion(1);
                        RenderCell(cells, column, context, row.Level, row.HasChildren, first);
                        cells.CloseRegion();
                        first = false;
                    }
                }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.OpenRegion(47);
                RenderDetailRow(builder, row.Item, columns.Count + 1);
                builder.CloseRegion();
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        protected virtual void RenderExtraHeaderCell(RenderTreeBuilder builder)
        {
        }

        protected virtual void RenderDetailRow(RenderTreeBuilder builder, TItem item, int columnCount)
        {
        }

        protected virtual void RenderIndent(RenderTreeBuilder builder, DataListColumn column, TItem item, int level, bool hasChildren)
        {
        }

        private void RenderCell(RenderTreeBuilder builder, DataListColumn column, DataListRow row, int level, bool hasChildren, bool first)
        {
            var item = (TItem)row.Item;
            string cellClass = null;
            if (column is GridCheckboxColumn checkboxColumn && checkboxColumn.OnCellRender != null)
            {
                var args = new GridCellRenderEventArgs { Item = item };
                checkboxColumn.OnCellRender(args);
                cellClass = args.Class;
            }

            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "class", cellClass);
            builder.AddAttribute(2, "data-field", column.Field);
            RenderIndent(builder, column, item, level, hasChildren);
            if (column.IsCommandColumn)
            {
                builder.AddContent(3, column.CommandContent?.Invoke(item));
            }
            else if (column.IsCheckboxColumn)
            {
                bool selected = Selected.Contains(item);
                builder.OpenElement(4, "input");
                builder.AddAttribute(5, "type", "checkbox");
                builder.AddAttribute(6, "class", "k-checkbox k-grid-checkbox");
                builder.AddAttribute(7, "checked", selected);
                builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => SelectAsync(item, !selected)));
                builder.AddEventStopPropagationAttribute(9, "onclick", true);
                builder.CloseElement();
            }
            else if (row.IsEditing && column.Editable && !string.IsNullOrEmpty(column.Field))
            {
                if (first && ValidatorTemplate != null && EditItemContext != null)
                {
                    builder.OpenComponent<CascadingValue<EditContext>>(10);
                    builder.AddAttribute(11, "Value", EditItemContext);
                    builder.AddAttribute(12, "ChildContent", ValidatorTemplate);
                    builder.CloseComponent();
                }

                if (column.EditorTemplate != null)
                {
                    builder.AddContent(13, column.EditorTemplate(item));
                }
                else
                {
                    builder.OpenComponent<CascadingValue<EditContext>>(14);
                    builder.AddAttribute(15, "Value", EditItemContext);
                    builder.AddAttribute(16, "ChildContent", (RenderFragment)(editor => RenderEditor(editor, item, column.Field)));
                    builder.CloseComponent();
                }
            }
            else if (column.Template != null)
            {
                builder.AddContent(17, column.Template(item));
            }
            else
            {
                builder.AddContent(18, Values.Format(Values.Read(item, column.Field)));
            }

            builder.CloseElement();
        }

        private void RenderEditor(RenderTreeBuilder builder, TItem item, string field)
        {
            var property = typeof(TItem).GetProperty(field);
            if (property == null)
            {
                return;
            }

            typeof(DataListBase<TItem>).GetMethod(nameof(RenderTypedEditor), BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(property.PropertyType)
                .Invoke(this, new object[] { builder, item, property });
            if (EditItemContext != null)
            {
                foreach (var message in EditItemContext.GetValidationMessages(new FieldIdentifier(item, field)))
                {
                    builder.OpenElement(10, "div");
                    builder.AddAttribute(11, "class", "k-invalid-msg");
                    builder.AddContent(12, message);
                    builder.CloseElement();
                }
            }
        }

        private void RenderTypedEditor<T>(RenderTreeBuilder builder, TItem item, PropertyInfo property)
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            Type editor = type == typeof(bool) ? typeof(TelerikCheckBox<T>)
                : type == typeof(DateTime) ? typeof(TelerikDateTimePicker<T>)
                : type.IsPrimitive || type == typeof(decimal) ? typeof(TelerikNumericTextBox<T>)
                : typeof(TelerikTextBox);
            builder.OpenComponent(0, editor);
            builder.AddAttribute(1, "Id", property.Name);
            builder.AddAttribute(2, "Value", (T)property.GetValue(item));
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<T>(this, value => property.SetValue(item, value)));
            builder.AddAttribute(4, "ValueExpression", Expression.Lambda<Func<T>>(Expression.Property(Expression.Constant(item), property)));
            builder.CloseComponent();
        }

        private void RenderFilterMenu(RenderTreeBuilder builder, DataListColumn column)
        {
            var composite = ColumnFilter(column);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-filter-menu k-popup");
            builder.AddEventStopPropagationAttribute(2, "onclick", true);
            if (column.FilterMenuTemplate != null)
            {
                builder.AddContent(3, column.FilterMenuTemplate(new FilterMenuTemplateContext { FilterDescriptor = composite }));
            }
            else
            {
                var filter = composite.FilterDescriptors.OfType<FilterDescriptor>().First();
                var operators = column.FilterOperators ?? DefaultOperators(filter.MemberType);
                builder.OpenElement(4, "select");
                builder.AddAttribute(5, "class", "k-dropdownlist k-filter-operator");
                builder.AddAttribute(6, "value", filter.Operator.ToString());
                builder.AddAttribute(7, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => filter.Operator = (FilterOperator)Enum.Parse(typeof(FilterOperator), (string)e.Value)));
                foreach (var op in operators)
                {
                    builder.OpenElement(8, "option");
                    builder.AddAttribute(9, "value", op.Operator.ToString());
                    builder.AddAttribute(10, "selected", op.Operator == filter.Operator);
                    builder.AddContent(11, op.Text);
                    builder.CloseElement();
                }

                builder.CloseElement();
                var type = Nullable.GetUnderlyingType(filter.MemberType ?? typeof(string)) ?? filter.MemberType ?? typeof(string);
                builder.OpenElement(12, "input");
                builder.AddAttribute(13, "class", "k-textbox k-input k-filter-value");
                builder.AddAttribute(14, "type", type == typeof(bool) ? "checkbox" : type == typeof(DateTime) ? "datetime-local" : type.IsPrimitive || type == typeof(decimal) ? "number" : "text");
                if (type == typeof(bool))
                {
                    builder.AddAttribute(15, "checked", Equals(filter.Value, true));
                }
                else
                {
                    builder.AddAttribute(16, "value", Values.Format(filter.Value));
                }

                builder.AddAttribute(17, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
                {
                    object raw = type == typeof(bool) ? (object)(e.Value is bool b ? b : e.Value?.ToString() == "on") : e.Value;
                    filter.Value = type.IsEnum ? raw : Values.Parse(raw, type);
                }));
                builder.CloseElement();
            }

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "k-actions");
            builder.OpenElement(20, "button");
            builder.AddAttribute(21, "type", "button");
            builder.AddAttribute(22, "class", "k-button k-button-solid-primary k-filter-apply");
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApplyFilterAsync(column, false)));
            builder.AddContent(24, "Filter");
            builder.CloseElement();
            builder.OpenElement(25, "button");
            builder.AddAttribute(26, "type", "button");
            builder.AddAttribute(27, "class", "k-button k-filter-clear");
            builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApplyFilterAsync(column, true)));
            builder.AddContent(29, "Clear");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private static List<FilterListOperator> DefaultOperators(Type type)
        {
            var list = new List<FilterListOperator>
            {
                new FilterListOperator { Text = "Is equal to", Operator = FilterOperator.IsEqualTo },
                new FilterListOperator { Text = "Is not equal to", Operator = FilterOperator.IsNotEqualTo }
            };
            if (type == typeof(string))
            {
                list.Insert(0, new FilterListOperator { Text = "Contains", Operator = FilterOperator.Contains });
                list.Add(new FilterListOperator { Text = "Starts with", Operator = FilterOperator.StartsWith });
            }
            else if (type != typeof(bool) && type != typeof(bool?))
            {
                list.Add(new FilterListOperator { Text = "Is greater than or equal to", Operator = FilterOperator.IsGreaterThanOrEqualTo });
                list.Add(new FilterListOperator { Text = "Is less than or equal to", Operator = FilterOperator.IsLessThanOrEqualTo });
            }

            return list;
        }

        private void RenderPager(RenderTreeBuilder builder)
        {
            int total = TotalCount;
            int pages = CurrentPageSize > 0 ? Math.Max(1, (total + CurrentPageSize - 1) / CurrentPageSize) : 1;
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-pager k-grid-pager");
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "class", "k-button k-pager-prev");
            builder.AddAttribute(5, "disabled", CurrentPage <= 1);
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPageAsync(CurrentPage - 1)));
            builder.AddContent(7, "\u2039");
            builder.CloseElement();
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "k-pager-info-page");
            builder.AddContent(10, $"Page {CurrentPage} of {pages}");
            builder.CloseElement();
            builder.OpenElement(11, "button");
            builder.AddAttribute(12, "type", "button");
            builder.AddAttribute(13, "class", "k-button k-pager-next");
            builder.AddAttribute(14, "disabled", CurrentPage >= pages);
            builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => GoToPageAsync(CurrentPage + 1)));
            builder.AddContent(16, "\u203A");
            builder.CloseElement();
            var sizes = PageSizes ?? new List<int?> { CurrentPageSize };
            builder.OpenElement(17, "select");
            builder.AddAttribute(18, "class", "k-pager-sizes");
            builder.AddAttribute(19, "value", CurrentPageSize.ToString(CultureInfo.InvariantCulture));
            builder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChangePageSizeAsync));
            foreach (var size in sizes)
            {
                builder.OpenElement(21, "option");
                builder.AddAttribute(22, "value", (size ?? 0).ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(23, "selected", (size ?? 0) == CurrentPageSize);
                builder.AddContent(24, size.HasValue ? size.Value.ToString(CultureInfo.InvariantCulture) : "All");
                builder.CloseElement();
            }

            builder.CloseElement();
            int first = total == 0 ? 0 : CurrentPageSize > 0 ? (CurrentPage - 1) * CurrentPageSize + 1 : 1;
            int last = CurrentPageSize > 0 ? Math.Min(total, CurrentPage * CurrentPageSize) : total;
            builder.OpenElement(25, "span");
            builder.AddAttribute(26, "class", "k-pager-info");
            builder.AddContent(27, $"{first} - {last} of {total} items");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>Filters, sorts and pages a list in memory, as the grid does for its Data parameter.</summary>
        internal static IEnumerable<TItem> Query(IEnumerable<TItem> items, IEnumerable<IFilterDescriptor> filters, IEnumerable<SortDescriptor> sorts)
        {
            var result = items.Where(item => filters.All(f => Matches(item, f)));
            IOrderedEnumerable<TItem> ordered = null;
            foreach (var sort in sorts)
            {
                Func<TItem, object> key = item => Values.Read(item, sort.Member);
                bool descending = sort.SortDirection == ListSortDirection.Descending;
                ordered = ordered == null
                    ? (descending ? result.OrderByDescending(key, Comparer<object>.Default) : result.OrderBy(key, Comparer<object>.Default))
                    : (descending ? ordered.ThenByDescending(key, Comparer<object>.Default) : ordered.ThenBy(key, Comparer<object>.Default));
            }

            return ordered ?? result;
        }

        private static bool Matches(TItem item, IFilterDescriptor descriptor)
        {
            if (descriptor is CompositeFilterDescriptor composite)
            {
                return composite.LogicalOperator == FilterCompositionLogicalOperator.Or
                    ? composite.FilterDescriptors.Any(f => Matches(item, f))
                    : composite.FilterDescriptors.All(f => Matches(item, f));
            }

            var filter = (FilterDescriptor)descriptor;
            object value = Values.Read(item, filter.Member);
            string text = value?.ToString() ?? string.Empty;
            string wanted = filter.Value?.ToString() ?? string.Empty;
            int compare = value is IComparable comparable && filter.Value != null
                ? comparable.CompareTo(Values.Parse(filter.Value, value.GetType()))
                : string.Compare(text, wanted, StringComparison.OrdinalIgnoreCase);
            switch (filter.Operator)
            {
                case FilterOperator.IsLessThan: return compare < 0;
                case FilterOperator.IsLessThanOrEqualTo: return compare <= 0;
                case FilterOperator.IsEqualTo: return compare == 0;
                case FilterOperator.IsNotEqualTo: return compare != 0;
                case FilterOperator.IsGreaterThanOrEqualTo: return compare >= 0;
                case FilterOperator.IsGreaterThan: return compare > 0;
                case FilterOperator.StartsWith: return text.StartsWith(wanted, StringComparison.OrdinalIgnoreCase);
                case FilterOperator.EndsWith: return text.EndsWith(wanted, StringComparison.OrdinalIgnoreCase);
                case FilterOperator.Contains: return text.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0;
                case FilterOperator.IsContainedIn: return wanted.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
                case FilterOperator.DoesNotContain: return text.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) < 0;
                case FilterOperator.IsNull: return value == null;
                case FilterOperator.IsNotNull: return value != null;
                case FilterOperator.IsEmpty: return text.Length == 0 && value != null;
                case FilterOperator.IsNotEmpty: return text.Length > 0;
                case FilterOperator.IsNullOrEmpty: return text.Length == 0;
                default: return text.Length > 0;
            }
        }
    }
}
