// The type-inference helpers the Razor compiler writes beside a component whose markup opens a generic component
// without naming its type arguments. Breadcrumbs, BaseDateTimePicker, CheckBoxFormItem and
// CheckboxWithDescriptionFormItem call them from their render trees; each opens the component and adds the
// attributes in the order its call site passes them.
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace __Blazor.ManagementServer.Web.Razor.Components.Breadcrumbs
{
    /// <summary>
    /// With this helper, Breadcrumbs can open CascadingValue without naming TValue; C# infers it
    /// from __arg0.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// seq numbers the component frame and each __seqN numbers its attribute. Blazor's diff
        /// matches frames by these sequence numbers, so they must stay the same across renders of
        /// one call site.
        /// </summary>
        public static void CreateCascadingValue_0<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, bool __arg1, int __seq2, RenderFragment __arg2)
        {
            __builder.OpenComponent<CascadingValue<TValue>>(seq);
            // Attributes may be added only directly after OpenComponent and before any child
            // frames, and each OpenComponent needs its CloseComponent.
            __builder.AddAttribute(__seq0, "Value", __arg0);
            // When IsFixed is true, Blazor treats the value as unchanging and descendants do not
            // subscribe to updates of it.
            __builder.AddAttribute(__seq1, "IsFixed", __arg1);
            __builder.AddAttribute(__seq2, "ChildContent", __arg2);
            __builder.CloseComponent();
        }
    }
}

namespace __Blazor.ManagementServer.Web.Razor.Components.BaseDateTimePicker
{
    internal static class TypeInference
    {
        /// <summary>
        /// T is inferred from Value and ValueExpression together, so both must name the same type,
        /// for example DateTime? for an optional date.
        /// </summary>
        public static void CreateTelerikDateTimePicker_0<T>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, T __arg1, int __seq2, Expression<Func<T>> __arg2, int __seq3, EventCallback<object> __arg3, int __seq4, DateTime __arg4, int __seq5, DateTime __arg5, int __seq6, string __arg6, int __seq7, bool __arg7, int __seq8, string __arg8)
        {
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikDateTimePicker<T>>(seq);
            __builder.AddAttribute(__seq0, "Id", __arg0);
            __builder.AddAttribute(__seq1, "Value", __arg1);
            __builder.AddAttribute(__seq2, "ValueExpression", __arg2);
            // OnChange is an EventCallback<object> whatever T is, so the handler receives the
            // value boxed and must cast it.
            __builder.AddAttribute(__seq3, "OnChange", __arg3);
            // Max and Min are plain DateTime values even when T is nullable.
            __builder.AddAttribute(__seq4, "Max", __arg4);
            __builder.AddAttribute(__seq5, "Min", __arg5);
            __builder.AddAttribute(__seq6, "Format", __arg6);
            __builder.AddAttribute(__seq7, "Enabled", __arg7);
            __builder.AddAttribute(__seq8, "Class", __arg8);
            __builder.CloseComponent();
        }
    }
}

namespace __Blazor.ManagementServer.Web.Razor.Components.CheckBoxFormItem
{
    internal static class TypeInference
    {
        /// <summary>
        /// The numeric suffix tells apart the helpers of one component; each of this component's
        /// helpers opens a different component type.
        /// </summary>
        public static void CreateTelerikCheckBox_0<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, TValue __arg1, int __seq2, EventCallback<TValue> __arg2, int __seq3, Expression<Func<TValue>> __arg3, int __seq4, bool __arg4, int __seq5, string __arg5)
        {
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikCheckBox<TValue>>(seq);
            __builder.AddAttribute(__seq0, "Id", __arg0);
            __builder.AddAttribute(__seq1, "Value", __arg1);
            // Value, ValueChanged and ValueExpression together are what @bind-Value expands to;
            // ValueExpression lets form validation locate the bound field.
            __builder.AddAttribute(__seq2, "ValueChanged", __arg2);
            __builder.AddAttribute(__seq3, "ValueExpression", __arg3);
            __builder.AddAttribute(__seq4, "Enabled", __arg4);
            __builder.AddAttribute(__seq5, "Class", __arg5);
            __builder.CloseComponent();
        }

        /// <summary>
        /// T comes from the For expression, so the label is tied to the same field that ForId names
        /// in the markup.
        /// </summary>
        public static void CreateLabel_1<T>(RenderTreeBuilder __builder, int seq, int __seq0, string __arg0, int __seq1, Expression<Func<T>> __arg1, int __seq2, string __arg2)
        {
            __builder.OpenComponent<global::ManagementServer.Web.Razor.Components.Label<T>>(seq);
            __builder.AddAttribute(__seq0, "ForId", __arg0);
            __builder.AddAttribute(__seq1, "For", __arg1);
            __builder.AddAttribute(__seq2, "Class", __arg2);
            __builder.CloseComponent();
        }

        public static void CreateValidationTooltip_2<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, Expression<Func<TValue>> __arg0, int __seq1, string __arg1)
        {
            // The tooltip shows the validation messages for the field that For points at, placed
            // on the element that TargetSelector finds.
            __builder.OpenComponent<global::ManagementServer.Web.Razor.Components.ValidationTooltip<TValue>>(seq);
            __builder.AddAttribute(__seq0, "For", __arg0);
            __builder.AddAttribute(__seq1, "TargetSelector", __arg1);
            __builder.CloseComponent();
        }
    }
}

namespace __Blazor.ManagementServer.Web.Razor.Components.CheckboxWithDescriptionFormItem
{
    internal static class TypeInference
    {
        /// <summary>
        /// This is the same component as in CheckBoxFormItem, but Id is added after the bound
        /// values here. Each __seqN stays paired with its own argument whatever the order.
        /// </summary>
        public static void CreateTelerikCheckBox_0<TValue>(RenderTreeBuilder __builder, int seq, int __seq0, TValue __arg0, int __seq1, EventCallback<TValue> __arg1, int __seq2, Expression<Func<TValue>> __arg2, int __seq3, string __arg3, int __seq4, bool __arg4, int __seq5, string __arg5)
        {
            __builder.OpenComponent<Telerik.Blazor.Components.TelerikCheckBox<TValue>>(seq);
            __builder.AddAttribute(__seq0, "Value", __arg0);
            __builder.AddAttribute(__seq1, "ValueChanged", __arg1);
            __builder.AddAttribute(__seq2, "ValueExpression", __arg2);
            __builder.AddAttribute(__seq3, "Id", __arg3);
            __builder.AddAttribute(__seq4, "Enabled", __arg4);
            __builder.AddAttribute(__seq5, "Class", __arg5);
            __builder.CloseComponent();
        }
    }
}
