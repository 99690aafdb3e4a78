/*
 * Renders a reusable form row: a Telerik FormItem for the given Field, containing a checkbox, a
 * label tied to it through the shared Id, and a validation tooltip anchored to that same Id. The
 * parent binds Value, ValueChanged and ValueExpression. When the checkbox changes,
 * RaiseValueChanged stores the new value locally and then forwards it to the parent only if a
 * callback is attached.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor;

namespace ManagementServer.Web.Razor.Components
{
    public class CheckBoxFormItem : ComponentBase
    {
        /// <summary>
        /// A fresh Guid per instance keeps the default Id unique, so several rows on one page don't
        /// share a label link or tooltip target.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = "id-" + Guid.NewGuid().ToString();

        [Parameter] 
        public string Field { get; set; }

        [Parameter]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// For drives the label and validation tooltip, while ValueExpression goes to the checkbox
        /// itself; both are passed on as given.
        /// </summary>
        [Parameter]
        public Expression<Func<bool>> For { get; set; }

        [Parameter]
        public bool Value { get; set; }

        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }

        [Parameter]
        public Expression<Func<bool>> ValueExpression { get; set; }

        /// <summary>
        /// Value is set before notifying, so the row keeps the new state even when no parent is
        /// bound.
        /// </summary>
        private async Task RaiseValueChanged(bool v)
        {
            Value = v;
            // Without a bound callback the change stays local and nothing is invoked.
            if (ValueChanged.HasDelegate)
                await ValueChanged.InvokeAsync(Value);
        }

        #region TEMPLATE

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Telerik.Blazor.Components.FormItem>(0);
            // Field must be a string here; it names the model field this FormItem belongs to.
            __builder.AddAttribute(1, "Field", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Field));
            __builder.AddAttribute(2, "Class", (object)"window-form-inline-container");
            __builder.AddAttribute(3, "Template", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.AddMarkupContent(4, "\r\n        ");
                __Blazor.ManagementServer.Web.Razor.Components.CheckBoxFormItem.TypeInference.CreateTelerikCheckBox_0<bool>(__builder2
                    , 5
                    , 6, Id
                    , 7, Value
                    , 8, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>((object)this, async (v) =>
                    {
                        // The callback is created with this component as receiver, so Blazor
                        // re-renders the row after the change is handled.
                        await RaiseValueChanged(v);
                    })
                    , 9, ValueExpression
                    , 10, Enabled
                    , 11, "window-form-inline-checkbox");
                __builder2.AddMarkupContent(12, "\r\n        ");
                // The label receives the same Id as the checkbox, which links the two.
                __Blazor.ManagementServer.Web.Razor.Components.CheckBoxFormItem.TypeInference.CreateLabel_1<bool>(__builder2
                    , 13
                    , 14, Id
                    , 15, For
                    , 16, "window-form-inline-label");
                __builder2.AddMarkupContent(17, "\r\n        ");
                // Target is a CSS id selector built from Id; for example, Id "id-x" gives "#id-x".
                __Blazor.ManagementServer.Web.Razor.Components.CheckBoxFormItem.TypeInference.CreateValidationTooltip_2<bool>(__builder2
                    , 18
                    , 19, For
                    , 20, "#" + Id);
                __builder2.AddMarkupContent(21, "\r\n    ");
            }));
            __builder.CloseComponent();
        }

        #endregion
    }
}
