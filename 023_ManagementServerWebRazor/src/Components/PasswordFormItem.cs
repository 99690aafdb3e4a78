/*
 * Renders a password field as a Telerik FormItem that holds a label, a password TelerikTextBox and
 * a validation tooltip. The label and tooltip read their validation target from For, while the
 * textbox is bound through Value, ValueExpression and a change callback. The tooltip finds the
 * textbox with a CSS id selector built from Id, so each instance carries its own Id. Edits from
 * the textbox go through RaiseValueChanged, which keeps the local value and then notifies the
 * parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Components
{
    /// <summary>
    /// This component exists because the input
    /// does not get it's type defined untill
    /// after OnAfterRender. This makes working
    /// with form field indicators not possible
    /// because the case where two password
    /// inputs are on the form. 
    /// </summary>
    public class PasswordFormItem: ComponentBase
    {
        [Parameter]
        public string Field { get; set; }

        [Parameter]
        public Expression<Func<string>> For { get; set; }

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public string Placeholder { get; set; }

        /// <summary>
        /// Defaults to "pwd-" plus a new GUID for each instance, so two password items on one form
        /// get different ids. A caller-supplied value must also work after "#" as a CSS selector.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = "pwd-" + Guid.NewGuid().ToString();

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public string AutoComplete { get; set; }
        
        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public Expression<Func<string>> ValueExpression { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Blazor's diffing uses these sequence numbers to match elements between renders, so
            // they must stay unique and unchanged.
            __builder.OpenComponent<FormItem>(0);
            __builder.AddAttribute(1, "Field", Field);
            __builder.AddAttribute(2, "Class", Class);
            __builder.AddAttribute(3, "Template", (RenderFragment)(__builder2 =>
            {
                __builder2.AddMarkupContent(4, "\r\n        ");
                __builder2.OpenComponent<Label<string>>(5);
                __builder2.AddAttribute(6, "For", For);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(7, "\r\n        ");
                __builder2.OpenComponent<TelerikTextBox>(8);
                __builder2.AddAttribute(9, "Id", Id);
                __builder2.AddAttribute(10, "Value", Value);
                // This component is the callback's receiver, so it re-renders with the new value
                // after RaiseValueChanged finishes.
                __builder2.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, new Func<string, Task>(RaiseValueChanged)));
                __builder2.AddAttribute(12, "ValueExpression", ValueExpression);
                __builder2.AddAttribute(13, "Password", true);
                __builder2.AddAttribute(14, "Placeholder", Placeholder);
                __builder2.AddAttribute(15, "Enabled", Enabled);
                __builder2.AddAttribute(16, "AutoComplete", AutoComplete);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(17, "\r\n        ");
                __builder2.OpenComponent<ValidationTooltip<string>>(18);
                __builder2.AddAttribute(19, "For", For);
                // Targets the textbox rendered above, which has the same Id.
                __builder2.AddAttribute(20, "TargetSelector", "#" + Id);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(21, "\r\n    ");
            }));
            __builder.CloseComponent();
        }

        private async Task RaiseValueChanged(string v)
        {
            // Stored before forwarding so the textbox keeps showing the typed text even when no
            // parent handler is bound.
            Value = v;
            if (ValueChanged.HasDelegate)
            {
                await ValueChanged.InvokeAsync(Value);
            }
        }
    }
}
