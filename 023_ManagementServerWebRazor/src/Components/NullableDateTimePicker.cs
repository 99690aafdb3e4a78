/*
 * Date-time picker for a nullable value that keeps the bound Value in UTC while LocalDateTime
 * holds the same moment in the user's time zone.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace ManagementServer.Web.Razor.Components
{
    public class NullableDateTimePicker : BaseDateTimePicker<DateTime?>
    {
        internal override void OnValueChange(object newValue)
        {
            // A null selection clears both the local and the UTC value.
            if (newValue == null)
            {
                LocalDateTime = null;
                Value = null;
            }
            else
            {
                LocalDateTime = (DateTime) newValue;
                // With the user's zone at UTC+2, a local pick of 14:00 becomes 12:00 UTC.
                Value = TimeZoneInfo.ConvertTime(LocalDateTime.Value, UserTimeZoneInfo, TimeZoneInfo.Utc);
            }

            // The bound value gets UTC, while OnValueChanged receives the raw local selection.
            ValueChanged.InvokeAsync(Value);
            OnValueChanged.InvokeAsync(newValue);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            LocalDateTime = Value.HasValue
                ? (DateTime?) TimeZoneInfo.ConvertTimeFromUtc((DateTime) Value, UserTimeZoneInfo)
                : null;
            // The maximum is also given in UTC and shown as local time.
            MaximumLocalDateTime = TimeZoneInfo.ConvertTimeFromUtc(MaximumValue, UserTimeZoneInfo);
        }
    }
}
