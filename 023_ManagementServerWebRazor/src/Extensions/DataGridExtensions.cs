/*
 * Adjusts the column list of a Telerik grid's CSV or Excel export before it is written. Both
 * public handlers forward to one generic method, which first sets each export column's title from
 * its field path and then puts the grid's hidden columns back into the export at their grid
 * positions.
 */
using System.Linq;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.Grid;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class DataGridExtensions
    {
        public static void OnBeforeCsvExport<T>(this TelerikGrid<T> grid, GridBeforeCsvExportEventArgs args)
        {
            OnBeforeExport<T, GridCsvExportColumn, GridBeforeCsvExportEventArgs>(grid, args);
        }


        public static void OnBeforeExcelExport<T>(this TelerikGrid<T> grid, GridBeforeExcelExportEventArgs args)
        {
            OnBeforeExport<T, GridExcelExportColumn, GridBeforeExcelExportEventArgs>(grid, args);
        }


        /// <summary>
        /// Code inspired by https://www.telerik.com/blazor-ui/documentation/knowledge-base/kb-grid-export-exclude-columns
        /// </summary>
        private static void OnBeforeExport<TEntity, TColumnType, TGridBeforeExportEventArgs>(TelerikGrid<TEntity> grid, GridBeforeSpreadsheetExportEventArgs<TColumnType> args)
            where TColumnType : GridSpreadsheetExportColumn, new()
            where TGridBeforeExportEventArgs : GridBeforeSpreadsheetExportEventArgs<TColumnType>
        {
            foreach (TColumnType column in args.Columns)
            {
                // A nested field such as "Owner.Name" gets the title "Owner". A field with no dot,
                // such as "Name", gets a null title.
                column.Title = column.Field.Contains(".") ? column.Field.Substring(0, column.Field.IndexOf('.')) : null;
            }

            // Hidden columns are inserted in ascending grid index so that earlier inserts shift
            // later ones into their intended slots.
            var orderedExportColumns = grid.GetState().ColumnStates.Where(x => x.Visible == false).OrderBy(x => x.Index);
            foreach (GridColumnState hiddenColumn in orderedExportColumns)
            {
                var exportColumn = new TColumnType() { Field = hiddenColumn.Field };

                // The index is clamped to the list size. With 3 export columns and a hidden column
                // at index 5, the column is inserted at 3, which appends it.
                int index = System.Math.Min(args.Columns.Count, hiddenColumn.Index);
                args.Columns.Insert(index, exportColumn);
            }
        }
    }
}
