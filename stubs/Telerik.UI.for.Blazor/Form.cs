// Stands in for Telerik UI for Blazor's TelerikForm, FormItem, FormGroup, TelerikValidationSummary and
// TelerikValidationTooltip: a plain <form> over an EditContext (given, or made from Model) that validates on submit,
// editors generated for a FormItem's Field by its type, and validation messages next to the fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telerik.Blazor.Components
{
    public class TelerikForm : ComponentBase
    {
        private EditContext modelEditContext;

        [Parameter] public object Model { get; set; }
        [Parameter] public EditContext EditContext { get; set; }
        [Parameter] public int Columns { get; set; }
        [Parameter] public string Class { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public RenderFragment FormItems { get; set; }
        [Parameter] public RenderFragment FormButtons { get; set; }
        [Parameter] public RenderFragment FormValidation { get; set; }
        [Parameter] public EventCallback<EditContext> OnSubmit { get; set; }
        [Parameter] public EventCallback<EditContext> OnValidSubmit { get; set; }
        [Parameter] public EventCallback<EditContext> OnInvalidSubmit { get; set; }
        [Parameter] public FormValidationMessageType ValidationMessageType { get; set; }

        internal EditContext CurrentEditContext => EditContext ?? modelEditContext;

        public bool IsValid()
        {
            return CurrentEditContext.Validate();
        }

        protected override void OnParametersSet()
        {
            if (EditContext == null && (modelEditContext == null || modelEditContext.Model != Model))
            {
                modelEditContext = new EditContext(Model);
            }
        }

        private async Task Submit()
        {
            var editContext = CurrentEditContext;
            if (OnSubmit.HasDelegate)
            {
                await OnSubmit.InvokeAsync(editContext);
            }
            else if (editContext.Validate())
            {
                await OnValidSubmit.InvokeAsync(editContext);
            }
            else
            {
                await OnInvalidSubmit.InvokeAsync(editContext);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "form");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", "k-form " + Class);
            builder.AddAttribute(3, "onsubmit", EventCallback.Factory.Create(this, Submit));
            builder.OpenComponent<CascadingValue<EditContext>>(4);
            builder.AddAttribute(5, "Value", CurrentEditContext);
            builder.AddAttribute(6, "IsFixed", false);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(inner =>
            {
                inner.OpenComponent<CascadingValue<TelerikForm>>(0);
                inner.AddAttribute(1, "Value", this);
                inner.AddAttribute(2, "IsFixed", true);
                inner.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(0, FormValidation);
                    content.OpenElement(1, "div");
                    content.AddAttribute(2, "class", "k-form-layout");
                    content.AddAttribute(3, "style", Columns > 1 ? $"display: grid; grid-template-columns: repeat({Columns}, 1fr); gap: 0 1em;" : null);
                    content.AddContent(4, FormItems);
                    content.CloseElement();
                    content.OpenElement(5, "div");
                    content.AddAttribute(6, "class", "k-form-buttons");
                    if (FormButtons != null)
                    {
                        content.AddContent(7, FormButtons);
                    }
                    else
                    {
                        content.OpenElement(8, "button");
                        content.AddAttribute(9, "type", "submit");
                        content.AddAttribute(10, "class", "k-button k-button-solid-primary k-form-submit");
                        content.AddContent(11, "Submit");
                        content.CloseElement();
                    }

                    content.CloseElement();
                }));
                inner.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    public class FormItem : ComponentBase, IDisposable
    {
        private EditContext subscribedEditContext;
        private bool rendering;

        [CascadingParameter] public TelerikForm Form { get; set; }
        [CascadingParameter] public EditContext CascadedEditContext { get; set; }
        [Parameter] public string Field { get; set; }
        // The type of Field's model; the editors below take the type of the property Field resolves to.
        [Parameter] public Type FieldType { get; set; }
        [Parameter] public string LabelText { get; set; }
        [Parameter] public RenderFragment Template { get; set; }
        [Parameter] public bool Enabled { get; set; } = true;
        [Parameter] public string Class { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public int ColSpan { get; set; }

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

        /// <summary>A change raised by this item's own render (a template that validates) is already in the messages it
        /// renders after the template; re-rendering for it would loop.</summary>
        private void ValidationStateChanged(object sender, ValidationStateChangedEventArgs e)
        {
            if (!rendering)
            {
                InvokeAsync(StateHasChanged);
            }
        }

        public void Dispose()
        {
            if (subscribedEditContext != null)
            {
                subscribedEditContext.OnValidationStateChanged -= ValidationStateChanged;
            }
        }

        /// <summary>The object that holds the last part of Field ("Destination.SessionName": the Destination).</summary>
        private (object Owner, PropertyInfo Property) Resolve()
        {
            object owner = CascadedEditContext?.Model;
            if (owner == null || string.IsNullOrEmpty(Field))
            {
                return (null, null);
            }

            var names = Field.Split('.');
            for (int i = 0; i < names.Length - 1 && owner != null; i++)
            {
                owner = owner.GetType().GetProperty(names[i])?.GetValue(owner);
            }

            return (owner, owner?.GetType().GetProperty(names[names.Length - 1]));
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            rendering = true;
            var (owner, property) = Resolve();
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-form-field " + Class);
            builder.AddAttribute(2, "style", ColSpan > 1 ? $"grid-column: span {ColSpan};" : null);
            if (Template != null)
            {
                builder.AddContent(3, Template);
            }
            else if (property != null)
            {
                string id = Id ?? Field;
                builder.OpenElement(4, "label");
                builder.AddAttribute(5, "for", id);
                builder.AddAttribute(6, "class", "k-label k-form-label");
                builder.AddContent(7, LabelText ?? property.Name);
                builder.CloseElement();
                builder.OpenElement(8, "div");
                builder.AddAttribute(9, "class", "k-form-field-wrap");
                typeof(FormItem).GetMethod(nameof(RenderEditor), BindingFlags.NonPublic | BindingFlags.Instance)
                    .MakeGenericMethod(property.PropertyType)
                    .Invoke(this, new object[] { builder, owner, property, id });
                builder.CloseElement();
            }

            // Any message type but None shows the messages inline under the field, while Telerik's
            // Tooltip setting shows them in tooltips instead.
            if (owner != null && property != null && CascadedEditContext != null && Form?.ValidationMessageType != FormValidationMessageType.None)
            {
                foreach (var message in CascadedEditContext.GetValidationMessages(new FieldIdentifier(owner, property.Name)))
                {
                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "class", "k-form-error k-invalid-msg");
                    builder.AddContent(22, message);
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
            rendering = false;
        }

        private void RenderEditor<T>(RenderTreeBuilder builder, object owner, PropertyInfo property, string id)
        {
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            Type editor;
            if (type == typeof(bool))
            {
                editor = typeof(TelerikCheckBox<T>);
            }
            else if (type == typeof(DateTime))
            {
                // A DateTime property gets a date-and-time picker here, while Telerik's generated
                // editor for a DateTime field is the date-only DatePicker unless an editor type is
                // set.
                editor = typeof(TelerikDateTimePicker<T>);
            }
            else if (type.IsPrimitive || type == typeof(decimal))
            {
                editor = typeof(TelerikNumericTextBox<T>);
            }
            else if (type.IsEnum)
            {
                editor = typeof(TelerikDropDownList<T, T>);
            }
            else
            {
                editor = typeof(TelerikTextBox);
            }

            builder.OpenComponent(10, editor);
            builder.AddAttribute(11, "Id", id);
            builder.AddAttribute(12, "Enabled", Enabled && property.CanWrite);
            builder.AddAttribute(13, "Value", (T)property.GetValue(owner));
            builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<T>(this, value => property.SetValue(owner, value)));
            builder.AddAttribute(15, "ValueExpression", Expression.Lambda<Func<T>>(Expression.Property(Expression.Constant(owner), property)));
            if (type.IsEnum)
            {
                builder.AddAttribute(16, "Data", Enum.GetValues(type).Cast<T>().ToList());
            }

            builder.CloseComponent();
        }
    }

    public class FormGroup : ComponentBase
    {
        [Parameter] public string LabelText { get; set; }
        /// <summary>
        /// Accepted but never read, so the group's items are not laid out in columns, as the
        /// library's FormGroup does with this setting.
        /// </summary>
        [Parameter] public int Columns { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "fieldset");
            builder.AddAttribute(1, "class", "k-form-fieldset");
            if (LabelText != null)
            {
                builder.OpenElement(2, "legend");
                builder.AddAttribute(3, "class", "k-form-legend");
                builder.AddContent(4, LabelText);
                builder.CloseElement();
            }

            builder.AddContent(5, ChildContent);
            builder.CloseElement();
        }
    }

    /// <summary>Lists every validation message of the cascaded EditContext.</summary>
    public class TelerikValidationSummary : Validation.ValidationBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            ValidationMessages = CascadedEditContext?.GetValidationMessages().ToList() ?? new List<string>();
            if (Template != null)
            {
                builder.AddContent(0, Template(ValidationMessages));
            }
            else if (ValidationMessages.Any())
            {
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "k-validation-summary k-messagebox k-messagebox-error " + Class);
                foreach (var message in ValidationMessages)
                {
                    builder.OpenElement(3, "div");
                    builder.AddContent(4, message);
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
        }
    }

    /// <summary>Shows the validation messages of For (through Template when given) beside the element TargetSelector names.</summary>
    public class TelerikValidationTooltip<TValue> : Validation.ValidationBase
    {
        [Parameter] public Expression<Func<TValue>> For { get; set; }
        [Parameter] public string TargetSelector { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            ValidationMessages = CascadedEditContext == null || For == null ? new List<string>() : CascadedEditContext.GetValidationMessages(FieldIdentifier.Create(For)).ToList();
            if (!ValidationMessages.Any())
            {
                return;
            }

            // A plain div that stays in the page while there are messages and carries the selector
            // only as a data-target attribute, while Telerik shows a tooltip popup placed at the
            // element the selector finds.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-tooltip k-tooltip-error k-validation-tooltip " + Class);
            builder.AddAttribute(2, "data-target", TargetSelector);
            if (Template != null)
            {
                builder.AddContent(3, Template(ValidationMessages));
            }
            else
            {
                foreach (var message in ValidationMessages)
                {
                    builder.OpenElement(4, "div");
                    builder.AddContent(5, message);
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }
    }
}

namespace Telerik.Blazor.Components.Validation
{
    /// <summary>What the validation summary and tooltips share: the cascaded EditContext, re-rendering when its
    /// validation state changes, the messages to show and an optional template for them.</summary>
    public abstract class ValidationBase : ComponentBase, IDisposable
    {
        private EditContext subscribedEditContext;

        [CascadingParameter] public EditContext CascadedEditContext { get; set; }
        [Parameter] public RenderFragment<IEnumerable<string>> Template { get; set; }
        [Parameter] public string Class { get; set; }

        protected IEnumerable<string> ValidationMessages { get; set; } = Enumerable.Empty<string>();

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
}
