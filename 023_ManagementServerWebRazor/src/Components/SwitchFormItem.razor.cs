/*
 * Wraps a boolean switch as a form item with two-way binding on Value. RaiseValueChanged stores
 * the new value and passes it to the parent when ValueChanged is bound.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public partial class SwitchFormItem
    {
        [Parameter]
        public string Id { get; set; } = Guid.NewGuid().ToString();

        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public Expression<Func<bool>> For { get; set; }

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public bool Value { get; set; }

        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }

        [Parameter]
        public Expression<Func<bool>> ValueExpression { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public virtual EventCallback<object> OnChange { get; set; }


        private async Task RaiseValueChanged(bool v)
        {
            Value = v;
            // Without a bound ValueChanged, the new value is kept only locally.
            if (ValueChanged.HasDelegate)
            {
                await ValueChanged.InvokeAsync(Value);
            }
        }
    }
}
