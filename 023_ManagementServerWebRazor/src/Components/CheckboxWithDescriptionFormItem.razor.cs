/*
 * Renders a Telerik form item with a checkbox, an inline label and a description line. The label
 * and description texts come from the DisplayAttribute found on the expression in Field. The
 * attribute is read only in OnInitialized, so a Field that changes later leaves the texts as they
 * were. A checkbox change updates Value and then notifies ValueChanged when it is bound. Unlike
 * CheckBoxFormItem, it uses FieldName for the checkbox and the label's for attribute, and it
 * passes ColSpan on to the form item.
 */
using ManagementServer.Web.Razor.Helpers;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Razor.Components
{
    public class CheckboxWithDescriptionFormItem : ComponentBase
    {
        [Parameter]
        public bool Value { get; set; }

        [Parameter] 
        public string FieldName { get; set; }

        [Parameter]
        public Expression<Func<bool>> Field { get; set; }

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public int ColSpan { get; set; } = 1;

        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }

        private string LabelText { get; set; }

        private string Description { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // With no Field, LabelText and Description stay null and both labels render with no
            // text.
            if (Field is null)
                return;

            // The helper's result is scanned for a DisplayAttribute; other attribute types are
            // ignored.
            var attributes = CustomAttributeHelper.GetExpressionCustomAttributes(Field);

            // If several DisplayAttributes come back, the last one wins, because each match
            // overwrites both texts.
            foreach (var attribute in attributes)
            {
                if (attribute is DisplayAttribute attr)
                {
                    LabelText = attr.Name;
                    // Either text may be null when the attribute does not set it.
                    Description = attr.Description;
                }
            }
        }

        private async Task RaiseValueChanged(bool v)
        {
            // Storing the value here keeps the checkbox showing its new state even when
            // ValueChanged is not bound.
            Value = v;
            if (ValueChanged.HasDelegate)
                await ValueChanged.InvokeAsync(Value);
        }

        #region TEMPLATE

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Telerik.Blazor.Components.FormItem>(0);
            __builder.AddAttribute(1, "Field", FieldName);
            __builder.AddAttribute(2, "ColSpan", ColSpan);
            __builder.AddAttribute(3, "Template", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                __builder2.AddMarkupContent(4, "\r\n        ");
                __builder2.OpenElement(5, "div");
                // The attribute is named "Class" with a capital C; HTML attribute names ignore
                // case, so it still works as the class.
                __builder2.AddAttribute(6, "Class", "window-form-inline-container-description");
                __builder2.AddMarkupContent(7, "\r\n            ");
                __Blazor.ManagementServer.Web.Razor.Components.CheckboxWithDescriptionFormItem.TypeInference.CreateTelerikCheckBox_0<bool>(__builder2
                    , 8
                    , 9, Value
                    , 10, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>((object)this, async v => 
                    {
                        await RaiseValueChanged(v);
                    })
                    , 11, Field
                    , 12, FieldName
                    , 13, Enabled
                    , 14, "window-form-inline-checkbox");
                __builder2.AddMarkupContent(15, "\r\n            ");
                __builder2.OpenElement(16, "label");
                __builder2.AddAttribute(17, "for", FieldName);
                __builder2.AddAttribute(18, "style", "margin-left:10px");
                __builder2.AddContent(19, LabelText);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(20, "\r\n        ");
                __builder2.CloseElement();
                __builder2.AddMarkupContent(21, "\r\n        ");
                // The description sits outside the div that groups the checkbox and its label, so
                // it is laid out apart from them and not inline with them.
                __builder2.OpenElement(22, "label");
                __builder2.AddAttribute(23, "class", "window-form-label-description");
                __builder2.AddContent(24, Description);
                __builder2.CloseElement();
                __builder2.AddMarkupContent(25, "\r\n    ");
            }));
            __builder.CloseComponent();
        }

        #endregion
    }
}
