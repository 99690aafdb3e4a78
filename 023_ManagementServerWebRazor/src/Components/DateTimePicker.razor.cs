using System;

namespace ManagementServer.Web.Razor.Components
{
    public class DateTimePicker : BaseDateTimePicker<DateTime>
    {
        internal override void OnValueChange(object newValue)
        {
            // The picker gives a local time; the bound Value is kept in UTC. For example, 09:00 in
            // a UTC-5 zone becomes 14:00 UTC.
            LocalDateTime = (DateTime)newValue;
            Value = TimeZoneInfo.ConvertTime(LocalDateTime, UserTimeZoneInfo, TimeZoneInfo.Utc);
            ValueChanged.InvokeAsync(Value);
            // OnValueChanged receives the local value that was picked, while ValueChanged receives
            // the UTC value.
            OnValueChanged.InvokeAsync(newValue);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Value and MaximumValue are expected in UTC; both are converted at initialization,
            // after the base has run, and again whenever parameters are set.
            LocalDateTime = TimeZoneInfo.ConvertTimeFromUtc(Value, UserTimeZoneInfo);
            MaximumLocalDateTime = TimeZoneInfo.ConvertTimeFromUtc(MaximumValue, UserTimeZoneInfo);
        }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            LocalDateTime = TimeZoneInfo.ConvertTimeFromUtc(Value, UserTimeZoneInfo);
            MaximumLocalDateTime = TimeZoneInfo.ConvertTimeFromUtc(MaximumValue, UserTimeZoneInfo);
        }
    }
}
