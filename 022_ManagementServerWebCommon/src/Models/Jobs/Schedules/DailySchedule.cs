/*
 * Schedule that repeats every given number of days on chosen weekdays. Its validator adds interval
 * and weekday checks to the start-time and runtime rules it inherits from the common validator.
 */
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    public class DailySchedule : CommonSchedule
    {
        #region Constructors

        public DailySchedule()
        {

        }

        #endregion Constructors

        #region Public Properties

        public const string OdataType = "#Schedules.DailySchedule";
        public const int MinimumInterval = 1;
        public const int MaximumInterval = 999;

        public int IntervalInDays { get; set; }
        public DaysOfWeek DaysOfTheWeek { get; set; }

        #endregion

        public class DailyScheduleValidator : CommonSchedule.CommonScheduleValidator<DailySchedule>
        {
            public DailyScheduleValidator(ManagementServer.Web.Common.Providers.IUserTimeZoneProvider userTimeZoneProvider) : base(userTimeZoneProvider)
            {
                // Accepts 1 to 999 days inclusive, so the unset default of 0 is rejected.
                RuleFor(x => x.IntervalInDays).InclusiveBetween(MinimumInterval, MaximumInterval);
                RuleFor(x => x.DaysOfTheWeek).IsInEnum();
            }
        }
    }
}
