// Stands in for Telerik UI for Blazor's inputs: TelerikTextBox, TelerikNumericTextBox, TelerikCheckBox, TelerikSwitch,
// TelerikDropDownList (with DropDownListPopupSettings), TelerikMultiSelect, TelerikRadioGroup, TelerikEditor (with its
// tool types), TelerikDateTimePicker and TelerikDateRangePicker. Each renders a plain <input>/<select>/<textarea>,
// raises ValueChanged and OnChange, and tells the cascaded EditContext which field changed so validation runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telerik.Blazor.Components
{
    internal static class Values
    {
        public static object Read(object item, string field)
        {
            if (item == null || string.IsNullOrEmpty(field))
            {
                return item;
            }

            object value = item;
            foreach (var name in field.Split('.'))
            {
                if (value == null)
                {
                    return null;
                }

                var property = value.GetType().GetProperty(name);
                value = property == null ? null : property.GetValue(value);
            }

            return value;
        }

        public static T Parse<T>(object raw)
        {
            return (T)Parse(raw, typeof(T));
        }

        public static object Parse(object raw, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (raw == null || (raw is string text && text.Length == 0))
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }

            if (target.IsInstanceOfType(raw))
            {
                return raw;
            }

            if (target.IsEnum)
            {
                return Enum.Parse(target, raw.ToString());
            }

            if (target == typeof(DateTime))
            {
                return DateTime.Parse(raw.ToString(), CultureInfo.InvariantCulture);
            }

            if (target == typeof(Guid))
            {
                return Guid.Parse(raw.ToString());
            }

            return Convert.ChangeType(raw, target, CultureInfo.InvariantCulture);
        }

        public static string Format(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case DateTime date: return date.ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture);
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }
    }

    /// <summary>Value, ValueChanged, ValueExpression, OnChange and the EditContext link shared by the inputs.</summary>
    public abstract class TelerikInputBase<T> : ComponentBase, IDisposable
    {
        private EditContext subscribedEditContext;

        [CascadingParameter] public EditContext CascadedEditContext { get; set; }
        [Parameter] public T Value { get; set; }
        [Parameter] public EventCallback<T> ValueChanged { get; set; }
        [Parameter] public Expression<Func<T>> ValueExpression { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public string Id { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public EventCallback<object> OnChange { get; set; }

        protected FieldIdentifier? Field => ValueExpression == null ? (FieldIdentifier?)null : FieldIdentifier.Create(ValueExpression);

        protected string CssClass(string own)
        {
            bool invalid = CascadedEditContext != null && Field.HasValue && CascadedEditContext.GetValidationMessages(Field.Value).Any();
            return own + (invalid ? " k-invalid" : string.Empty) + (Enabled ? string.Empty : " k-disabled") + " " + Class;
        }

        protected string Style => Width == null ? null : "width: " + Width;

        /// <summary>
        /// In this stub ValueChanged and OnChange fire together from the browser's change event, so
        /// ValueChanged runs only once the input commits its text. Telerik's TextBox raises
        /// ValueChanged on every keystroke and OnChange on blur or Enter.
        /// </summary>
        protected async Task SetValueAsync(T value)
        {
            Value = value;
            await ValueChanged.InvokeAsync(value);
            if (CascadedEditContext != null && Field.HasValue)
            {
                CascadedEditContext.NotifyFieldChanged(Field.Value);
            }

            await OnChange.InvokeAsync(value);
        }

        protected override void OnParametersSet()
        {
            if (subscribedEditContext != CascadedEditContext)
            {
                Dispose();
                subscribedEditContext = CascadedEditContext;
                if (subscribedEditContext != null)
                {
                    subscribedEditContext.OnValidationStateChanged += ValidationStateChanged;
                }
            }
        }

        private void ValidationStateChanged(object sender, ValidationStateChangedEventArgs e)
        {
            InvokeAsync(StateHasChanged);
        }

        public void Dispose()
        {
            if (subscribedEditContext != null)
            {
                subscribedEditContext.OnValidationStateChanged -= ValidationStateChanged;
            }
        }
    }

    public class TelerikTextBox : TelerikInputBase<string>
    {
        [Parameter] public bool Password { get; set; }
        [Parameter] public string AutoComplete { get; set; }
        [Parameter] public string Placeholder { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", Password ? "password" : "text");
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", CssClass("k-textbox k-input"));
            builder.AddAttribute(4, "style", Style);
            builder.AddAttribute(5, "title", Title);
            builder.AddAttribute(6, "placeholder", Placeholder);
            builder.AddAttribute(7, "autocomplete", AutoComplete);
            builder.AddAttribute(8, "disabled", !Enabled);
            builder.AddAttribute(9, "value", Value);
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value as string)));
            builder.CloseElement();
        }
    }

    public class TelerikNumericTextBox<T> : TelerikInputBase<T>
    {
        [Parameter] public T Min { get; set; }
        [Parameter] public T Max { get; set; }
        [Parameter] public T Step { get; set; }
        /// <summary>
        /// Decimals, Arrows and Format are accepted but never read in this stub. Typed numbers are
        /// not rounded, no spin buttons appear, and the value is shown unformatted, unlike
        /// Telerik's NumericTextBox.
        /// </summary>
        [Parameter] public int Decimals { get; set; }
        [Parameter] public bool Arrows { get; set; } = true;
        [Parameter] public string Format { get; set; }

        private async Task Change(ChangeEventArgs e)
        {
            T value;
            try
            {
                value = Values.Parse<T>(e.Value);
            }
            catch (FormatException)
            {
                value = Value;
            }

            var comparer = Comparer<T>.Default;
            if (value != null && Min != null && comparer.Compare(value, Min) < 0)
            {
                value = Min;
            }

            if (value != null && Max != null && comparer.Compare(value, Max) > 0)
            {
                value = Max;
            }

            await SetValueAsync(value);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "number");
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", CssClass("k-numerictextbox k-input"));
            builder.AddAttribute(4, "style", Style);
            builder.AddAttribute(5, "min", Values.Format(Min));
            builder.AddAttribute(6, "max", Values.Format(Max));
            builder.AddAttribute(7, "step", Step == null || Step.Equals(default(T)) ? "any" : Values.Format(Step));
            builder.AddAttribute(8, "disabled", !Enabled);
            builder.AddAttribute(9, "value", Values.Format(Value));
            builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Change));
            builder.CloseElement();
        }
    }

    public class TelerikCheckBox<T> : TelerikInputBase<T>
    {
        [Parameter] public bool Indeterminate { get; set; }
        [Parameter] public bool ThreeState { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "checkbox");
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", CssClass("k-checkbox" + (Indeterminate ? " k-checkbox-indeterminate" : string.Empty)));
            builder.AddAttribute(4, "disabled", !Enabled);
            builder.AddAttribute(5, "checked", Equals(Value, true));
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(Values.Parse<T>(e.Value is bool b ? b : e.Value?.ToString() == "on"))));
            builder.CloseElement();
        }
    }

    public class TelerikSwitch<T> : TelerikInputBase<T>
    {
        [Parameter] public string OnLabel { get; set; }
        [Parameter] public string OffLabel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            bool on = Equals(Value, true);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", CssClass("k-switch " + (on ? "k-switch-on" : "k-switch-off")));
            builder.AddAttribute(2, "style", Style);
            builder.OpenElement(3, "input");
            builder.AddAttribute(4, "type", "checkbox");
            builder.AddAttribute(5, "role", "switch");
            builder.AddAttribute(6, "id", Id);
            builder.AddAttribute(7, "disabled", !Enabled);
            builder.AddAttribute(8, "checked", on);
            builder.AddAttribute(9, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(Values.Parse<T>(e.Value is bool b ? b : e.Value?.ToString() == "on"))));
            builder.CloseElement();
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "k-switch-label");
            builder.AddContent(12, on ? OnLabel ?? "ON" : OffLabel ?? "OFF");
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public class DropDownListPopupSettings : ComponentBase
    {
        [Parameter] public string Height { get; set; }
    }

    public class TelerikDropDownList<TItem, TValue> : TelerikInputBase<TValue>
    {
        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public string TextField { get; set; } = "Text";
        [Parameter] public string ValueField { get; set; } = "Value";
        [Parameter] public string DefaultText { get; set; }
        /// <summary>
        /// DropDownListSettings and ChildContent are never rendered in this stub, so popup settings
        /// such as DropDownListPopupSettings.Height have no effect. Telerik applies them to the
        /// list's popup.
        /// </summary>
        [Parameter] public RenderFragment DropDownListSettings { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        private List<TItem> Items => (Data ?? Enumerable.Empty<TItem>()).ToList();

        private object ItemValue(TItem item) => typeof(TItem).GetProperty(ValueField) == null ? item : Values.Read(item, ValueField);

        private object ItemText(TItem item) => typeof(TItem).GetProperty(TextField) == null ? item : Values.Read(item, TextField);

        private Task Change(ChangeEventArgs e)
        {
            var items = Items;
            return SetValueAsync(int.TryParse(e.Value as string, out var index) && index >= 0 && index < items.Count
                ? (TValue)Values.Parse(ItemValue(items[index]), typeof(TValue))
                : default(TValue));
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var items = Items;
            int selected = items.FindIndex(x => Equals(ItemValue(x), Value));
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", CssClass("k-dropdownlist k-picker"));
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "disabled", !Enabled);
            builder.AddAttribute(5, "value", selected.ToString(CultureInfo.InvariantCulture));
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Change));
            if (DefaultText != null || selected < 0)
            {
                builder.OpenElement(7, "option");
                builder.AddAttribute(8, "value", "-1");
                builder.AddContent(9, DefaultText);
                builder.CloseElement();
            }

            for (int i = 0; i < items.Count; i++)
            {
                builder.OpenElement(10, "option");
                builder.AddAttribute(11, "value", i.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(12, "selected", i == selected);
                builder.AddContent(13, ItemText(items[i])?.ToString());
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }

    public class TelerikMultiSelect<TItem, TValue> : TelerikInputBase<List<TValue>>
    {
        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public string TextField { get; set; } = "Text";
        [Parameter] public string ValueField { get; set; } = "Value";
        /// <summary>
        /// This stub passes Placeholder to the select's title attribute, so it appears only as a
        /// tooltip. Telerik's MultiSelect shows it as placeholder text in the empty input.
        /// </summary>
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public EventCallback OnBlur { get; set; }

        private object ItemValue(TItem item) => typeof(TItem).GetProperty(ValueField) == null ? item : Values.Read(item, ValueField);

        private Task Change(ChangeEventArgs e)
        {
            var items = (Data ?? Enumerable.Empty<TItem>()).ToList();
            var chosen = ((e.Value as IEnumerable<string>) ?? Enumerable.Empty<string>()).Select(x => int.Parse(x, CultureInfo.InvariantCulture));
            return SetValueAsync(chosen.Select(i => (TValue)Values.Parse(ItemValue(items[i]), typeof(TValue))).ToList());
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var items = (Data ?? Enumerable.Empty<TItem>()).ToList();
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "multiple", true);
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", CssClass("k-multiselect"));
            builder.AddAttribute(4, "title", Placeholder);
            builder.AddAttribute(5, "disabled", !Enabled);
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, Change));
            builder.AddAttribute(7, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, () => OnBlur.InvokeAsync()));
            for (int i = 0; i < items.Count; i++)
            {
                builder.OpenElement(8, "option");
                builder.AddAttribute(9, "value", i.ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(10, "selected", Value != null && Value.Contains((TValue)Values.Parse(ItemValue(items[i]), typeof(TValue))));
                builder.AddContent(11, (typeof(TItem).GetProperty(TextField) == null ? items[i] : Values.Read(items[i], TextField))?.ToString());
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }

    public class TelerikRadioGroup<TItem, TValue> : TelerikInputBase<TValue>
    {
        [Parameter] public IEnumerable<TItem> Data { get; set; }
        [Parameter] public string TextField { get; set; } = "Text";
        [Parameter] public string ValueField { get; set; } = "Value";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var items = (Data ?? Enumerable.Empty<TItem>()).ToList();
            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", CssClass("k-radio-list"));
            for (int i = 0; i < items.Count; i++)
            {
                var value = (TValue)Values.Parse(typeof(TItem).GetProperty(ValueField) == null ? items[i] : Values.Read(items[i], ValueField), typeof(TValue));
                builder.OpenElement(3, "li");
                builder.OpenElement(4, "label");
                builder.OpenElement(5, "input");
                builder.AddAttribute(6, "type", "radio");
                builder.AddAttribute(7, "name", Id ?? GetHashCode().ToString(CultureInfo.InvariantCulture));
                builder.AddAttribute(8, "class", "k-radio");
                builder.AddAttribute(9, "disabled", !Enabled);
                builder.AddAttribute(10, "checked", Equals(value, Value));
                builder.AddAttribute(11, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => SetValueAsync(value)));
                builder.CloseElement();
                builder.AddContent(12, (typeof(TItem).GetProperty(TextField) == null ? items[i] : Values.Read(items[i], TextField))?.ToString());
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }

    public class TelerikEditor : TelerikInputBase<string>
    {
        [Parameter] public string Height { get; set; }
        /// <summary>
        /// This stub stores Tools but never reads it, and it renders a plain textarea. No toolbar
        /// appears, and Value holds whatever text is typed rather than the HTML that Telerik's
        /// Editor produces.
        /// </summary>
        [Parameter] public List<Editor.IEditorTool> Tools { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "textarea");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", CssClass("k-editor k-textarea"));
            builder.AddAttribute(3, "style", "width: 100%;" + (Height == null ? null : " height: " + Height));
            builder.AddAttribute(4, "disabled", !Enabled);
            builder.AddAttribute(5, "value", Value);
            builder.AddAttribute(6, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(e.Value as string)));
            builder.CloseElement();
        }
    }

    public class TelerikDateTimePicker<T> : TelerikInputBase<T>
    {
        [Parameter] public DateTime Min { get; set; } = new DateTime(1900, 1, 1);
        [Parameter] public DateTime Max { get; set; } = new DateTime(2099, 12, 31);
        /// <summary>
        /// This stub never uses Format, so the value is shown in the browser's own datetime-local
        /// layout. Telerik's DateTimePicker displays it with Format.
        /// </summary>
        [Parameter] public string Format { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", "datetime-local");
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "class", CssClass("k-datetimepicker k-input"));
            builder.AddAttribute(4, "min", Values.Format(Min));
            builder.AddAttribute(5, "max", Values.Format(Max));
            builder.AddAttribute(6, "disabled", !Enabled);
            builder.AddAttribute(7, "value", Values.Format(Value));
            builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetValueAsync(Values.Parse<T>(e.Value))));
            builder.CloseElement();
        }
    }

    public class TelerikDateRangePicker<T> : ComponentBase
    {
        [CascadingParameter] public EditContext CascadedEditContext { get; set; }
        [Parameter] public T StartValue { get; set; }
        [Parameter] public EventCallback<T> StartValueChanged { get; set; }
        [Parameter] public Expression<Func<T>> StartValueExpression { get; set; }
        [Parameter] public T EndValue { get; set; }
        [Parameter] public EventCallback<T> EndValueChanged { get; set; }
        [Parameter] public Expression<Func<T>> EndValueExpression { get; set; }
        [Parameter] public string StartId { get; set; }
        [Parameter] public string EndId { get; set; }
        /// <summary>
        /// This stub never uses Format, so both dates appear in the browser's native date layout
        /// instead of the format Telerik's DateRangePicker applies.
        /// </summary>
        [Parameter] public string Format { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public string Class { get; set; }

        private async Task Change(ChangeEventArgs e, bool start)
        {
            var value = Values.Parse<T>(e.Value);
            if (start)
            {
                StartValue = value;
                await StartValueChanged.InvokeAsync(value);
            }
            else
            {
                EndValue = value;
                await EndValueChanged.InvokeAsync(value);
            }

            var expression = start ? StartValueExpression : EndValueExpression;
            if (CascadedEditContext != null && expression != null)
            {
                CascadedEditContext.NotifyFieldChanged(FieldIdentifier.Create(expression));
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "k-daterangepicker " + Class);
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "type", "date");
            builder.AddAttribute(4, "id", StartId);
            builder.AddAttribute(5, "class", "k-input");
            builder.AddAttribute(6, "disabled", !Enabled);
            builder.AddAttribute(7, "value", StartValue is DateTime start ? start.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null);
            builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Change(e, true)));
            builder.CloseElement();
            builder.AddContent(9, " - ");
            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "date");
            builder.AddAttribute(12, "id", EndId);
            builder.AddAttribute(13, "class", "k-input");
            builder.AddAttribute(14, "disabled", !Enabled);
            builder.AddAttribute(15, "value", EndValue is DateTime end ? end.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null);
            builder.AddAttribute(16, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => Change(e, false)));
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}

namespace Telerik.Blazor.Components.Editor
{
    /// <summary>The editor stand-in is a plain text area: the tools are kept only as the list the page builds.</summary>
    public interface IEditorTool
    {
    }

    public class EditorButtonGroup : IEditorTool
    {
        public EditorButtonGroup(params IEditorTool[] tools)
        {
            Tools = tools;
        }

        public IEditorTool[] Tools { get; }
    }

    public class Bold : IEditorTool { }
    public class Italic : IEditorTool { }
    public class Underline : IEditorTool { }
    public class AlignLeft : IEditorTool { }
    public class AlignCenter : IEditorTool { }
    public class AlignRight : IEditorTool { }
    public class UnorderedList : IEditorTool { }
    public class CreateLink : IEditorTool { }
    public class Unlink : IEditorTool { }
    public class InsertImage : IEditorTool { }
    public class InsertTable : IEditorTool { }
    public class AddRowBefore : IEditorTool { }
    public class AddRowAfter : IEditorTool { }
    public class MergeCells : IEditorTool { }
    public class SplitCell : IEditorTool { }
    public class Format : IEditorTool { }
    public class FontSize : IEditorTool { }
    public class FontFamily : IEditorTool { }
}
