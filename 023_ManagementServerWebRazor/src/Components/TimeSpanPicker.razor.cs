/*
 * A Blazor input for a duration with day, hour, minute and second fields. A read-only Telerik
 * textbox shows Value as humanized text, and a popup anchored to it holds a form bound to a
 * TimeSpanViewModel. Reset copies Value into that model when the component is created and on
 * Cancel. Set builds a TimeSpan from the model, stores it in Value and raises ValueChanged.
 * Humanizer formats the text in the cascaded culture, and a ValidationTooltip shows validation
 * errors for Value next to the textbox.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Humanizer;
using Humanizer.Localisation;
using Microsoft.AspNetCore.Components;
using ManagementServer.Web.Razor.Models;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.Popup;
using Telerik.FontIcons;
using Telerik.Blazor;

namespace ManagementServer.Web.Razor.Components
{
    // Note: Despite its name, the time span picker is actually a DHMS picker

    public class TimeSpanPicker : ComponentBase
    {
        /// <summary>
        /// Used as the HTML id of the textbox and as a "#" selector for the popup anchor and the
        /// validation tooltip, so it has to be a valid CSS id.
        /// </summary>
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public TimeSpan? Value { get; set; }

        [Parameter]
        public EventCallback<TimeSpan?> ValueChanged { get; set; }

        [Parameter]
        public Expression<Func<TimeSpan?>> ValueExpression { get; set; }

        // Properties which customize the textbox display

        [Parameter]
        public string Class { get; set; }

        [Parameter]
        public bool DisplayDays { get; set; } = true;

        [Parameter]
        public bool DisplaySeconds { get; set; } = true;

        /// <summary>
        /// Smallest unit Humanizer prints; smaller parts are dropped from the text but are still
        /// kept in Value.
        /// </summary>
        [Parameter]
        public TimeUnit MinimumUnit { get; set; } = TimeUnit.Minute;

        /// <summary>
        /// Largest unit Humanizer prints; bigger parts are folded into it, so 1 day 2 hours 30
        /// minutes shows as "26 hours, 30 minutes" with the defaults.
        /// </summary>
        [Parameter]
        public TimeUnit MaximumUnit { get; set; } = TimeUnit.Hour;

        /// <summary>
        /// Largest number of unit parts Humanizer joins into the text.
        /// </summary>
        [Parameter]
        public int Precision { get; set; } = 3;

        [Parameter]
        public bool DisplayEmptyStringWhenZero { get; set; } = true;

        [Parameter]
        public bool Enabled { get; set; } = true;


        // Properties that make up the popup, each DHMS has MinX-MaxX parameters which can be used to force a specific number to be entered

        [Parameter]
        public int MinimumDays { get; set; }

        [Parameter]
        public int MaximumDays { get; set; }

        [Parameter]
        public int MinimumHours { get; set; }

        [Parameter]
        public int MaximumHours { get; set; }

        [Parameter]
        public int MinimumMinutes { get; set; }

        [Parameter]
        public int MaximumMinutes { get; set; }

        [Parameter]
        public int MinimumSeconds { get; set; }

        [Parameter]
        public int MaximumSeconds { get; set; }

        // We need the current culture to correctly take into account languages where the order of time units is different (e.g. "36 sekunder, 7 minuter")
        // We could also pass the culture explicitly to each call but since this is information that doesn't change during execution it is better to get it cascaded down
        [CascadingParameter]
        private System.Globalization.CultureInfo UserCultureInfo { get; set; }


        /// <summary>
        /// Used to display a humanized representation of the TimeSpan as the input's value, is readonly because the input itself has no way to know how to convert them back into a TimeSpan
        /// </summary>
        private string HumanReadableTimeSpan
        {
            get
            {
                // TotalMinutes is exactly 0.0 only for a zero-length span, because even one second
                // makes it non-zero. So a null or zero Value gives an empty box while this flag is
                // set.
                if (DisplayEmptyStringWhenZero && (!Value.HasValue || Value.Value.TotalMinutes == 0.0))
                    return string.Empty;
                
                // Reached only when the flag is off. A null Value still shows as empty, while zero
                // goes on to Humanizer.
                if (!Value.HasValue)
                    return string.Empty;

                // Parts are joined with ", " in the cascaded culture, so languages that order
                // units differently still read correctly.
                return Value.Value.Humanize(Precision, UserCultureInfo, MaximumUnit, MinimumUnit, ", ");
            }
        }

        private TimeSpanViewModel Model { get; set; }

        private TelerikPopup PopupRef { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Model has to exist before Reset, because Reset writes into it. The popup fields are
            // filled from Value only here and in OnCancel.
            Model = new TimeSpanViewModel();

            Reset();

            await base.OnInitializedAsync();
        }

        // Unique per instance so that the popup is only toggled by its own picker
        private protected string ToggleElementDataId { get; set; } = Guid.NewGuid().ToString();

        private protected void OnPopupOpen()
        {
            // Fire and forget
            _ = PopupRef?.Popup_OpenAsync();

            // Re-renders the picker when the popup starts to show, so its content reflects the
            // current Model.
            StateHasChanged();
        }

        private protected void OnPopupClose()
        {
            StateHasChanged();
        }

        private void SetTime()
        {
            // The popup reference is set by the capture in BuildRenderTree, and this handler is
            // only reachable from a button inside that popup.
            PopupRef.Popup_Close();

            // Update the values

            var timeSpan = new TimeSpan(Model.Days, Model.Hours, Model.Minutes, Model.Seconds);

            // Setting Value locally updates the textbox text at once, without waiting for the
            // parent to pass the new value back.
            Value = timeSpan;

            // The TimeSpan constructor normalizes overflowing fields, so 0 days and 30 hours
            // becomes 1 day 6 hours.
            _ = ValueChanged.InvokeAsync(timeSpan);
        }

        private void OnCancel()
        {
            // Reset the UI contents of the popup by resetting the view model it binds against
            Reset();

            // The model is reset first, so the next time the popup opens it shows the committed
            // Value, not the abandoned edits.
            PopupRef.Popup_Close();
        }

        private void Reset()
        {
            // The fields are the TimeSpan's components, not totals: 26.5 hours becomes Days 1,
            // Hours 2, Minutes 30, Seconds 0.
            if (Value.HasValue)
            {
                Model.Days = Value.Value.Days;
                Model.Hours = Value.Value.Hours;
                Model.Minutes = Value.Value.Minutes;
                Model.Seconds = Value.Value.Seconds;
            }
            else
            {
                Model.Days = 0;
                Model.Hours = 0;
                Model.Minutes = 0;
                Model.Seconds = 0;
            }
        }

        /// <summary>
        /// Sequence numbers are fixed constants so that Blazor's diff can match elements between
        /// renders; they must not be computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            // The popup's ToggleElementSelector matches this attribute, so clicking this outer
            // span toggles the popup.
            builder.AddAttribute(1, "data-id", ToggleElementDataId);
            builder.AddAttribute(2, "class", "k-timepicker");
            // A null attribute value makes Blazor leave the attribute out, so "disabled" is
            // written only when Enabled is false.
            builder.AddAttribute(3, "disabled", Enabled ? null : "disabled");

            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "k-picker-wrap k-state-default");

            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", "telerik-blazor k-input k-input-md k-input-solid k-rounded-md " + Class);

            // The textbox only displays the value, editing happens in the popup
            builder.OpenComponent<TelerikTextBox>(8);
            builder.AddAttribute(9, "Id", Id);
            // The textbox is always disabled and its ValueChanged does nothing, so the popup's Set
            // button is the only way to change Value.
            builder.AddAttribute(10, "Enabled", false);
            builder.AddAttribute(11, "Value", HumanReadableTimeSpan);
            builder.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, (string text) => { }));
            Expression<Func<string>> textExpression = () => HumanReadableTimeSpan;
            builder.AddAttribute(13, "ValueExpression", textExpression);
            builder.CloseComponent();

            // This button has no OnClick. It opens the popup only because it sits inside the
            // toggle span.
            builder.OpenComponent<TelerikButton>(14);
            builder.AddAttribute(15, "Icon", FontIcon.Clock);
            builder.CloseComponent();

            builder.OpenComponent<ValidationTooltip<TimeSpan?>>(16);
            Expression<Func<TimeSpan?>> valueExpression = () => Value;
            builder.AddAttribute(17, "For", valueExpression);
            builder.AddAttribute(18, "TargetSelector", "#" + Id);
            builder.CloseComponent();

            builder.CloseElement();

            // The popup is rendered inside the outer span but is positioned against the textbox
            // through AnchorSelector.
            builder.OpenComponent<TelerikPopup>(19);
            builder.AddAttribute(20, "OnShowStart", new Action(OnPopupOpen));
            builder.AddAttribute(21, "OnHideStart", new Action(OnPopupClose));
            builder.AddAttribute(22, "AnchorSelector", "#" + Id);
            builder.AddAttribute(23, "ToggleElementSelector", "[data-id=\"" + ToggleElementDataId + "\"]");
            builder.AddAttribute(24, "Class", "k-popup time-span-picker");
            builder.AddAttribute(25, "ChildContent", new RenderFragment(BuildPopupContent));
            // PopupRef stays null until the first render completes, which is why OnPopupOpen uses
            // a null-conditional call.
            builder.AddComponentReferenceCapture(26, reference => PopupRef = (TelerikPopup)reference);
            builder.CloseComponent();

            builder.CloseElement();

            builder.CloseElement();
        }

        private void BuildPopupContent(RenderTreeBuilder builder)
        {
            // The form edits Model directly, so field changes reach Value only when SetTime copies
            // them.
            builder.OpenComponent<TelerikForm>(0);
            builder.AddAttribute(1, "Model", Model);
            builder.AddAttribute(2, "Columns", 2);
            builder.AddAttribute(3, "FormValidation", new RenderFragment(validationBuilder =>
            {
                // Runs data-annotation validation against Model inside the form.
                validationBuilder.OpenComponent<DataAnnotationsValidator>(0);
                validationBuilder.CloseComponent();
            }));
            builder.AddAttribute(4, "FormItems", new RenderFragment(BuildFormItems));
            // An empty fragment hides the form's default buttons
            builder.AddAttribute(5, "FormButtons", new RenderFragment(buttonsBuilder => { }));
            builder.CloseComponent();

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "k-datetime-footer k-actions k-hstack k-justify-content-stretch");

            builder.OpenComponent<TelerikButton>(8);
            builder.AddAttribute(9, "Class", "k-time-cancel");
            // Passing this as the receiver makes the picker re-render after the handler runs.
            builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(OnCancel)));
            builder.AddAttribute(11, "ChildContent", new RenderFragment(contentBuilder => contentBuilder.AddContent(0, "Cancel")));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(12);
            builder.AddAttribute(13, "Class", "k-time-accept");
            builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(SetTime)));
            builder.AddAttribute(15, "ThemeColor", "primary");
            builder.AddAttribute(16, "ChildContent", new RenderFragment(contentBuilder => contentBuilder.AddContent(0, "Set")));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void BuildFormItems(RenderTreeBuilder builder)
        {
            // Days and Seconds can be hidden, while Hours and Minutes are always shown. A hidden
            // field keeps whatever value Reset put in the model.
            if (DisplayDays)
                AddFormGroup(builder, 0, "Days", "Days", "days", MinimumDays, MaximumDays, () => Model.Days, value => Model.Days = value, () => Model.Days);

            AddFormGroup(builder, 1, "Hours", "Hours", "hours", MinimumHours, MaximumHours, () => Model.Hours, value => Model.Hours = value, () => Model.Hours);

            AddFormGroup(builder, 2, "Minutes", "Minutes", "minutes", MinimumMinutes, MaximumMinutes, () => Model.Minutes, value => Model.Minutes = value, () => Model.Minutes);

            if (DisplaySeconds)
                AddFormGroup(builder, 3, "Seconds", "Seconds", "seconds", MinimumSeconds, MaximumSeconds, () => Model.Seconds, value => Model.Seconds = value, () => Model.Seconds);
        }

        /// <summary>
        /// Field must match a property name on Model. The getter, setter and expression all point
        /// at that same property.
        /// </summary>
        private void AddFormGroup(RenderTreeBuilder builder, int sequence, string labelText, string field, string id, int minimum, int maximum, Func<int> getValue, Action<int> setValue, Expression<Func<int>> valueExpression)
        {
            // The region gives each group its own sequence scope, so all four groups can reuse 0
            // to 6, and skipping Days or Seconds does not shift the others.
            builder.OpenRegion(sequence);

            builder.OpenComponent<FormGroup>(0);
            builder.AddAttribute(1, "LabelText", labelText);
            builder.AddAttribute(2, "ChildContent", new RenderFragment(groupBuilder =>
            {
                groupBuilder.OpenComponent<FormItem>(0);
                groupBuilder.AddAttribute(1, "Field", field);
                groupBuilder.AddAttribute(2, "Template", new RenderFragment(itemBuilder =>
                {
                    itemBuilder.OpenComponent<TelerikNumericTextBox<int>>(0);
                    itemBuilder.AddAttribute(1, "Id", id);
                    itemBuilder.AddAttribute(2, "Min", minimum);
                    itemBuilder.AddAttribute(3, "Max", maximum);
                    // The value is read when the fragment renders. The setter writes the edited
                    // number back into Model through ValueChanged.
                    itemBuilder.AddAttribute(4, "Value", getValue());
                    itemBuilder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<int>(this, setValue));
                    itemBuilder.AddAttribute(6, "ValueExpression", valueExpression);
                    itemBuilder.CloseComponent();
                }));
                groupBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseRegion();
        }
    }
}
