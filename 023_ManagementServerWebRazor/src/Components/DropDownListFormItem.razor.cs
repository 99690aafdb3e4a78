/*
 * Declares the parameters of a generic Blazor drop-down form item, with two-way binding of a
 * TValue over TItem data; RaiseValueChanged stores a new value and then notifies the parent.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public partial class DropDownListFormItem<TItem, TValue> : ComponentBase
    {
        /// <summary>
        /// Sets Value locally first so the component keeps the choice even when no handler is
        /// bound; the callback runs only if one is.
        /// </summary>
        private async Task RaiseValueChanged(TValue v)
        {
            Value = v;
            if (ValueChanged.HasDelegate)
            {
                await ValueChanged.InvokeAsync(Value);
            }
        }

        /// <summary>
        /// The default is built per instance from a new Guid, so instances given no Id still get
        /// distinct ids.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = "id-" + Guid.NewGuid().ToString();
        [Parameter]
        public string Field { get; set; }
        [Parameter]
        public bool Enabled { get; set; } = true;
        [Parameter]
        public Expression<Func<TValue>> For { get; set; }
        [Parameter]
        public TValue Value { get; set; }
        [Parameter]
        public EventCallback<TValue> ValueChanged { get; set; }
        [Parameter]
        public Expression<Func<TValue>> ValueExpression { get; set; }
        [Parameter]
        public IEnumerable<TItem> Data { get; set; }
    }
}
