/*
 * Base for schedules that hold a UTC start time and an optional runtime cap. Its nested
 * FluentValidation validator range-checks both values. The start time is checked against fixed UTC
 * bounds, but the error message shows those bounds and the entered value in the user's time zone,
 * or in UTC when the provider gives none.
 */
using FluentValidation;
using System;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    public abstract class CommonSchedule : Schedule
    {
        #region Constructors

        public static readonly DateTime MinimumStartDateTime = new DateTime(year: 1970, month: 1, day: 1, hour: 0, minute: 0, second: 0);
        public static readonly DateTime MaximumStartDateTime = new DateTime(year: 3001, month: 1, day: 18, hour: 23, minute: 59, second: 59);

        public CommonSchedule()
        {
            // The default start is the current UTC time, which lies inside the allowed range.
            StartDateTime = DateTime.UtcNow;
        }

        #endregion Constructors

        #region Public Properties

        public DateTime StartDateTime { get; set; }
        public int? MaximumRuntimeInMinutes { get; set; }
        public const int MaximumRuntimeMinutes = 999;

        #endregion Public Properties

        #region Nested Types

        public class CommonScheduleValidator<T> : AbstractValidator<T> where T : CommonSchedule
        {
            #region Constructors

            public CommonScheduleValidator(ManagementServer.Web.Common.Providers.IUserTimeZoneProvider userTimeZoneProvider)
            {
                // The bounds are converted once, when the validator is built, so the message shows
                // them in the user's zone.
                var localMinimumStartDateTime = TimeZoneInfo.ConvertTimeFromUtc(MinimumStartDateTime, userTimeZoneProvider.UserTimeZoneInfo ?? TimeZoneInfo.Utc);
                var localMaximumStartDateTime = TimeZoneInfo.ConvertTimeFromUtc(MaximumStartDateTime, userTimeZoneProvider.UserTimeZoneInfo ?? TimeZoneInfo.Utc);

                RuleFor(x => x.StartDateTime)
                .InclusiveBetween(MinimumStartDateTime, MaximumStartDateTime)
                .WithMessage(f => $"'{{PropertyName}}' must be between {localMinimumStartDateTime} and {localMaximumStartDateTime}. You entered {TimeZoneInfo.ConvertTimeFromUtc(f.StartDateTime, userTimeZoneProvider.UserTimeZoneInfo ?? TimeZoneInfo.Utc)}.");

                // A null value passes this rule, so the cap is optional. A value of 0 fails, and a
                // value of 999 passes.
                RuleFor(x => x.MaximumRuntimeInMinutes).InclusiveBetween(1, MaximumRuntimeMinutes);
            }

            #endregion Constructors
        }

        #endregion Nested Types
    }
}
