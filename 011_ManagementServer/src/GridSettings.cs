/*
 * Captures and restores a Telerik grid's layout: column order and widths, the frozen column count,
 * column filters and sort order. SaveGridLayout copies the grid's state into this object's lists,
 * and SaveColumnFilters supplies the filter part. RestoreGridView applies the column layout first.
 * It then restores filters through LoadColumnFilters and adds sorts inside one deferred refresh.
 * Columns, filters and sorts are matched by column UniqueName, so names must stay the same between
 * a save and a restore. The setting and proxy classes hold the filter fields apart from the grid's
 * own descriptor objects.
 */
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace ManagementServer
{
    /// <summary>
    /// Saved position and width of one data column, keyed by UniqueName; a null DisplayIndex leaves
    /// the column's position unchanged on restore.
    /// </summary>
    public class ColumnSetting
    {
        public string UniqueName { get; set; }
        public int? DisplayIndex { get; set; }
        public GridViewLength Width { get; set; }
    }

    /// <summary>
    /// Operator, value and case sensitivity of one active field filter, copied from a column's
    /// Filter1 or Filter2.
    /// </summary>
    public class FilterDescriptorProxy
    {
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }
        public bool IsCaseSensitive { get; set; }
    }

    /// <summary>
    /// Saved filter state of one column: the checked distinct values plus up to two field filters
    /// joined by a logical operator. A null Filter1 or Filter2 means that filter was inactive when
    /// saved.
    /// </summary>
    public class FilterSetting
    {
        public FilterSetting()
        {
            // Starts empty so SaveColumnFilters can AddRange into it and LoadColumnFilters can
            // loop over it without a null check.
            SelectedDistinctValues = new List<object>();
        }

        public List<object> SelectedDistinctValues { get; set; }

        /// <summary>
        /// Gets or sets the UniqueName of the filtered Column. The IColumnFilterDescriptor
        /// of which the column is part is located by using this UniqueName
        /// </summary>
        public string ColumnUniqueName { get; set; }

        /// <summary>
        /// Gets or sets the FilterDescriptor.
        /// </summary>
        /// <value>The FilterDescriptor.</value>
        public FilterDescriptorProxy Filter1 { get; set; }

        /// <summary>
        /// Gets or sets the Filter logical composition operator of the field filter. Check the <see cref="T:Telerik.Windows.Data.FilterCompositionLogicalOperator"> enumeration </see> .
        /// </summary>
        /// <value>Filter logical composition operator.</value>
        public FilterCompositionLogicalOperator FieldFilterLogicalOperator { get; set; }

        /// <summary>
        /// Gets or sets the FilterDescriptor.
        /// </summary>
        /// <value>The FilterDescriptor.</value>
        public FilterDescriptorProxy Filter2 { get; set; }
    }

    /// <summary>
    /// Layout of one grid. Because the lists start empty, restoring a fresh instance only sets
    /// FrozenColumnCount to 0.
    /// </summary>
    public class GridSettings
    {
        public GridSettings()
        {
            FilterSettings = new List<FilterSetting>();
            SortSettings = new List<SortSetting>();
            ColumnSettings = new List<ColumnSetting>();
        }

        /// <summary>
        /// SaveGridLayout replaces this sequence with a new list on every save instead of clearing
        /// it, unlike the two lists below.
        /// </summary>
        public IEnumerable<FilterSetting> FilterSettings { get; set; }
        public List<SortSetting> SortSettings { get; set; }
        public List<ColumnSetting> ColumnSettings { get; set; }
        public int FrozenColumnCount { get; set; }
        public long? SelectionId { get; set; }
        public System.Type SelectionType { get; set; }

        /// <summary>
        /// Builds one FilterSetting for each column filter descriptor in the grid's
        /// FilterDescriptors; a null collection yields an empty list.
        /// </summary>
        public static IEnumerable<FilterSetting> SaveColumnFilters(GridViewDataControl grid)
        {
            var filterList = new List<FilterSetting>();

            // Iterate all FilterDescriptors directly, instead of Grid.Columns' FilterDescriptor properties,
            // because a FilterDescriptor has to exist for a column to show up in the ColumnsIntersectionCollection
            if (grid.FilterDescriptors != null)
            {
                foreach (var fd in grid.FilterDescriptors)
                {
                    // Only column filter descriptors can be restored by column name, so other
                    // descriptor kinds are skipped.
                    var columnFilterDescriptor = fd as IColumnFilterDescriptor;
                    if (columnFilterDescriptor != null)
                    {
                        var filterSetting = new FilterSetting
                        {
                            ColumnUniqueName = columnFilterDescriptor.Column.UniqueName,
                        };

                        // Get the selected distinct (non-composite) filters
                        filterSetting.SelectedDistinctValues.AddRange(columnFilterDescriptor.DistinctFilter.DistinctValues);

                        // Get the Field FilterDescriptors
                        if (columnFilterDescriptor.FieldFilter.Filter1.IsActive)
                        {
                            // Inactive field filters stay null, so LoadColumnFilters later leaves
                            // that filter of the column as it finds it.
                            filterSetting.Filter1 = new FilterDescriptorProxy()
                            {
                                Operator = columnFilterDescriptor.FieldFilter.Filter1.Operator,
                                Value = columnFilterDescriptor.FieldFilter.Filter1.Value,
                                IsCaseSensitive = columnFilterDescriptor.FieldFilter.Filter1.IsCaseSensitive
                            };
                        }

                        // The logical operator is saved even when neither field filter is active.
                        filterSetting.FieldFilterLogicalOperator = columnFilterDescriptor.FieldFilter.LogicalOperator;

                        if (columnFilterDescriptor.FieldFilter.Filter2.IsActive)
                        {
                            filterSetting.Filter2 = new FilterDescriptorProxy()
                            {
                                Operator = columnFilterDescriptor.FieldFilter.Filter2.Operator,
                                Value = columnFilterDescriptor.FieldFilter.Filter2.Value,
                                IsCaseSensitive = columnFilterDescriptor.FieldFilter.Filter2.IsCaseSensitive
                            };
                        }

                        filterList.Add(filterSetting);
                    }
                }
            }
            
            return filterList;
        }
        /// <summary>
        /// Applies saved filters to the columns named in them. Each saved name must match a column
        /// in the grid, since the descriptor is read straight from the column the name indexer
        /// returns.
        /// </summary>
        public static void LoadColumnFilters(GridViewDataControl grid, IEnumerable<FilterSetting> savedSettings)
        {
            // Collection notifications are held back while many filter properties change, until
            // ResumeNotifications runs after the loop.
            grid.FilterDescriptors.SuspendNotifications();

            foreach (var filterSetting in savedSettings)
            {
                var columnFilterDescriptor = grid.Columns[filterSetting.ColumnUniqueName].ColumnFilterDescriptor;

                foreach (var selectedValue in filterSetting.SelectedDistinctValues)
                {
                    // Values are added to any distinct values already selected, not swapped for
                    // them: saved {A} restored onto a column filtering {B} gives {A, B}.
                    columnFilterDescriptor.DistinctFilter.AddDistinctValue(selectedValue);
                }

                // A null Filter1 means it was inactive at save time, and the column's current
                // Filter1 is then left untouched.
                if (filterSetting.Filter1 != null)
                {
                    columnFilterDescriptor.FieldFilter.Filter1.Operator = filterSetting.Filter1.Operator;
                    columnFilterDescriptor.FieldFilter.Filter1.Value = filterSetting.Filter1.Value;
                    columnFilterDescriptor.FieldFilter.Filter1.IsCaseSensitive = filterSetting.Filter1.IsCaseSensitive;
                }

                // The operator is always restored, even when both saved field filters are null.
                columnFilterDescriptor.FieldFilter.LogicalOperator = filterSetting.FieldFilterLogicalOperator;

                if (filterSetting.Filter2 != null)
                {
                    columnFilterDescriptor.FieldFilter.Filter2.Operator = filterSetting.Filter2.Operator;
                    columnFilterDescriptor.FieldFilter.Filter2.Value = filterSetting.Filter2.Value;
                    columnFilterDescriptor.FieldFilter.Filter2.IsCaseSensitive = filterSetting.Filter2.IsCaseSensitive;
                }
            }

            grid.FilterDescriptors.ResumeNotifications();
        }
        /// <summary>
        /// Restores the column layout outside the refresh deferral, then filters and sorts inside
        /// it; a null grid does nothing.
        /// </summary>
        public void RestoreGridView(GridViewDataControl grid)
        {
            if (grid != null)
            {
                grid.FrozenColumnCount = FrozenColumnCount;
                if (this.ColumnSettings.Count > 0)
                {
                    foreach (var setting in this.ColumnSettings)
                    {
                        // Only data columns are searched by UniqueName, and a saved name with no
                        // matching column is skipped.
                        GridViewDataColumn column = grid.Columns.OfType<GridViewDataColumn>().Where(c => c.UniqueName == setting.UniqueName).FirstOrDefault();
                        if (column != null)
                        {
                            // A null DisplayIndex keeps the column where it is, but its saved
                            // width is still applied.
                            if (setting.DisplayIndex.HasValue)
                            {
                                column.DisplayIndex = setting.DisplayIndex.Value;
                            }
                            column.Width = setting.Width;
                        }
                    }
                }

                // DeferRefresh holds back the grid's refresh until the using block ends, so the
                // filters and sorts below take effect together.
                using (grid.DeferRefresh())
                {
                    LoadColumnFilters(grid, this.FilterSettings);

                    // Sorts are appended to the grid's existing SortDescriptors in saved order,
                    // and each one must name an existing column.
                    foreach (var sortSetting in this.SortSettings)
                    {
                        var sortDescriptor = new ColumnSortDescriptor()
                        {
                            Column = grid.Columns[sortSetting.UniqueName],
                            SortDirection = sortSetting.SortDirection
                        };
                        grid.SortDescriptors.Add(sortDescriptor);
                    }
                }
            }
        }
        /// <summary>
        /// Copies the grid's current layout into this object, replacing the earlier column, filter
        /// and sort settings; a null grid leaves everything as it was.
        /// </summary>
        public void SaveGridLayout(GridViewDataControl grid)
        {
            if (grid != null)
            {
                if (grid.Columns != null)
                {
                    // Cleared first so that repeated saves do not pile up duplicate column
                    // entries.
                    this.ColumnSettings.Clear();
                    foreach (var column in grid.Columns)
                    {
                        // Only data columns are saved, which matches RestoreGridView looking up
                        // GridViewDataColumn only.
                        if (column is GridViewDataColumn)
                        {
                            GridViewDataColumn dataColumn = (GridViewDataColumn)column;
                            var setting = new ColumnSetting()
                            {
                                DisplayIndex = dataColumn.DisplayIndex,
                                UniqueName = dataColumn.UniqueName,
                                Width = dataColumn.Width,
                            };
                            this.ColumnSettings.Add(setting);
                        }
                    }
                }

                this.FilterSettings = SaveColumnFilters(grid);

                if (grid.SortDescriptors != null)
                {
                    this.SortSettings.Clear();
                    // Only column sort descriptors are kept, because a restore rebuilds each one
                    // from its column's UniqueName.
                    foreach (var sortDescriptor in grid.SortDescriptors.OfType<ColumnSortDescriptor>())
                    {
                        this.SortSettings.Add(
                            new SortSetting()
                            {
                                UniqueName = sortDescriptor.Column.UniqueName,
                                SortDirection = sortDescriptor.SortDirection,
                            }
                        );
                    }
                }

                this.FrozenColumnCount = grid.FrozenColumnCount;
            }
        }
    }
}
