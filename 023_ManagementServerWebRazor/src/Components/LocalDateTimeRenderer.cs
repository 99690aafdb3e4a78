/*
 * Shows a UTC timestamp in the user's time zone, using the culture's short date pattern followed
 * by its long time pattern. Nothing is rendered when the timestamp is null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Globalization;

namespace ManagementServer.Web.Razor.Components
{
    public class LocalDateTimeRenderer: ComponentBase
    {
        [Parameter]
        public DateTime? UtcDateTime { get; set; }

        [CascadingParameter]
        private TimeZoneInfo UserTimeZoneInfo { get; set; }

        [CascadingParameter]
        private CultureInfo UserCultureInfo { get; set; }

        /// <summary>
        /// Short date plus long time, so seconds are kept; for en-US this gives M/d/yyyy h:mm:ss
        /// tt.
        /// </summary>
        private string Format { get => DateTimeFormat.ShortDatePattern + " " + DateTimeFormat.LongTimePattern; }


        private DateTimeFormatInfo DateTimeFormat { get => UserCultureInfo.DateTimeFormat; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            if (UtcDateTime.HasValue)
            {
                // ConvertTimeFromUtc throws when the value's Kind is Local. Both cascading values
                // must be present, or this line throws.
                __builder.AddContent(0, TimeZoneInfo.ConvertTimeFromUtc(UtcDateTime.Value, UserTimeZoneInfo).ToString(Format));
            }
        }
    }
}
