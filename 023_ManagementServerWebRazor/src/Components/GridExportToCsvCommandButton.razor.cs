/*
 * Gives the CSV export button a two-way bindable ExportAllPages flag: RaiseValueChanged stores the
 * new value, then passes it to any parent bound through ExportAllPagesChanged.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace ManagementServer.Web.Razor.Components
{
    public partial class GridExportToCsvCommandButton
    {
        private async Task RaiseValueChanged(bool v)
        {
            ExportAllPages = v;
            // Skipped when no parent supplied the callback, so an unbound button only keeps the
            // value locally.
            if (ExportAllPagesChanged.HasDelegate)
            {
                await ExportAllPagesChanged.InvokeAsync(ExportAllPages);
            }
        }
        
        [Parameter]
        public bool ExportAllPages { get; set; }

        [Parameter]
        public EventCallback<bool> ExportAllPagesChanged { get; set; }

        [Parameter]
        public Expression<Func<bool>> ValueExpression { get; set; }
    }
}
