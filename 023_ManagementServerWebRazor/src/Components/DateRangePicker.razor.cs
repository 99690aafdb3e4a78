/*
 * Shows a date range picker whose edits are made in the user's time zone, while the parent's
 * StartDate and EndDate stay in UTC. Whenever parameters are set, both UTC values are converted
 * into the Local properties that the inner picker binds to. Each edit is converted back to UTC
 * before the matching Changed callback fires. The time zone and culture arrive as cascading
 * values, and the culture's short date pattern sets the display format.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ManagementServer.Web.Razor.Components
{
    public class DateRangePicker : ComponentBase
    {

        [Parameter]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// The start date expressed in UserTimeZoneInfo; the inner picker shows and edits this
        /// value, never StartDate itself.
        /// </summary>
        public DateTime? StartDateLocal { get; set; }

        [Parameter]
        public DateTime? EndDate { get; set; }

        public DateTime? EndDateLocal { get; set; }

        [Parameter]
        public bool Enabled { get; set; }

        [Parameter]
        public string StartId { get; set; }

        [Parameter]
        public string EndId { get; set; }

        public string Format
        {
            // Needs a cascaded CultureInfo; for en-US the pattern is "M/d/yyyy".
            get { return UserCultureInfo.DateTimeFormat.ShortDatePattern; }
        }

        [Parameter]
        public EventCallback<DateTime?> StartDateChanged { get; set; }

        [Parameter]
        public EventCallback<DateTime?> EndDateChanged { get; set; }

        [CascadingParameter]
        private TimeZoneInfo UserTimeZoneInfo { get; set; }

        [CascadingParameter]
        private CultureInfo UserCultureInfo { get; set; }


        protected override async Task OnParametersSetAsync()
        {
            // The local values are recomputed whenever parameters are set, so later changes to
            // StartDate or EndDate from the parent are reflected here. ConvertTimeFromUtc
            // throws if the value's Kind is Local.
            StartDateLocal = StartDate is not null ? TimeZoneInfo.ConvertTimeFromUtc(StartDate.Value, UserTimeZoneInfo) : StartDate;
            // Example: a UTC value of 22:00 in a zone at UTC+2 is shown as 00:00 on the following
            // day.
            EndDateLocal = EndDate is not null ? TimeZoneInfo.ConvertTimeFromUtc(EndDate.Value, UserTimeZoneInfo) : EndDate;
            await base.OnParametersSetAsync();
        }

        private Task OnStartDateChanged(DateTime? dt)
        {
            StartDateLocal = dt;
            // Converts from the user's zone back to UTC, so 00:00 local at UTC+2 becomes 22:00 UTC
            // on the previous day; a local time that falls in a daylight-saving gap makes
            // ConvertTime throw.
            this.StartDate = StartDateLocal is null ? null : TimeZoneInfo.ConvertTime(StartDateLocal.Value, UserTimeZoneInfo, TimeZoneInfo.Utc);
            // StartDate is set here before the callback, so the component holds the new UTC value
            // even before the parent passes it back in as a parameter.
            return StartDateChanged.InvokeAsync(StartDate);
        }

        private Task OnEndDateChanged(DateTime? dt)
        {
            EndDateLocal = dt;
            this.EndDate = EndDateLocal is null ? null : TimeZoneInfo.ConvertTime(EndDateLocal.Value, UserTimeZoneInfo, TimeZoneInfo.Utc);
            return EndDateChanged.InvokeAsync(EndDate);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Hides the inner picker's floating labels and removes its padding inside forms.
            builder.AddMarkupContent(0, "<style>\n    .k-floating-label-container > .k-label {\n        display: none;\n    }\n\n    .k-form .k-floating-label-container {\n        padding: 0;\n    }\n</style>\n");
            builder.OpenComponent<Telerik.Blazor.Components.TelerikDateRangePicker<DateTime?>>(1);
            builder.AddAttribute(2, "StartValue", StartDateLocal);
            builder.AddAttribute(3, "EndValue", EndDateLocal);
            builder.AddAttribute(4, "StartId", StartId);
            builder.AddAttribute(5, "EndId", EndId);
            builder.AddAttribute(6, "Enabled", Enabled);
            builder.AddAttribute(7, "Format", Format);
            builder.AddAttribute(8, "StartValueChanged", EventCallback.Factory.Create<DateTime?>(this, OnStartDateChanged));
            // The value expressions point at the local properties, so the inner picker identifies
            // the field it edits by those properties.
            builder.AddAttribute(9, "StartValueExpression", (Expression<Func<DateTime?>>)(() => StartDateLocal));
            builder.AddAttribute(10, "EndValueChanged", EventCallback.Factory.Create<DateTime?>(this, OnEndDateChanged));
            builder.AddAttribute(11, "EndValueExpression", (Expression<Func<DateTime?>>)(() => EndDateLocal));
            builder.AddAttribute(12, "Class", "window-form-inline-textbox filter-wildcard-textbox");
            builder.CloseComponent();
        }
    }
}
