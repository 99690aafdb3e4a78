/*
 * Base for picker components that wrap a Telerik DateTimePicker, with the value type T left to
 * subclasses. The user's time zone and culture arrive as cascading values. The rendered picker
 * binds to LocalDateTime and MaximumLocalDateTime, not to Value and MaximumValue, and each change
 * goes to the abstract OnValueChange. A subclass therefore keeps those local properties filled and
 * carries changes back to Value.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Globalization;
using TimeZoneConverter;

namespace ManagementServer.Web.Razor.Components
{
    public abstract class BaseDateTimePicker<T> : ComponentBase
    {
        [Parameter]
        public string Id { get; set; }

        [Parameter]
        public T Value { get; set; }

        [Parameter]
        public EventCallback<T> ValueChanged { get; set; }

        [Parameter]
        public EventCallback<object> OnValueChanged { get; set; }

        [Parameter]
        public bool Enabled { get; set; } = true;

        [Parameter]
        public DateTime MinimumValue { get; set; } = DateTime.MinValue;

        [Parameter]
        public DateTime MaximumValue { get; set; } = DateTime.MaxValue;

        [CascadingParameter]
        public TimeZoneInfo UserTimeZoneInfo { get; set; }

        [CascadingParameter]
        public CultureInfo UserCultureInfo { get; set; }

        /// <summary>
        /// Requires a cascaded CultureInfo, because UserCultureInfo is read here without a null
        /// check.
        /// </summary>
        public DateTimeFormatInfo DateTimeFormat { get => UserCultureInfo.DateTimeFormat; }

        /// <summary>
        /// Joins the short date and long time patterns with a space; for en-US this gives "M/d/yyyy
        /// h:mm:ss tt".
        /// </summary>
        public string Format { get => DateTimeFormat.ShortDatePattern + " " + DateTimeFormat.LongTimePattern; }

        public T LocalDateTime { get; set; }

        public DateTime MaximumLocalDateTime { get; set; }

        internal abstract void OnValueChange(object newValue);

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The style hides the calendar's Today button and the time list's Now button on
            // elements with the two classes that the picker below carries.
            __builder.AddMarkupContent(0, "<style>\r\n    .no-today-button .k-nav-today {\r\n        display: none;\r\n    }\r\n\r\n    .no-now-button .k-time-now {\r\n        display: none;\r\n    }\r\n</style>\r\n\r\n");
            // The minimum bound is passed as MinimumValue unchanged, while the maximum comes from
            // MaximumLocalDateTime, so only the upper bound goes through a local-time property.
            __Blazor.ManagementServer.Web.Razor.Components.BaseDateTimePicker.TypeInference.CreateTelerikDateTimePicker_0<T>(__builder
                , 1
                , 2, Id
                , 3, LocalDateTime
                , 4, () => LocalDateTime
                , 5, Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object>((object)this, OnValueChange)
                , 6, MaximumLocalDateTime
                , 7, MinimumValue
                , 8, Format
                , 9, Enabled
                , 10, "center-aligned no-today-button no-now-button");
        }
    }
}
