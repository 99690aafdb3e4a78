/*
 * Schedule that repeats every given number of weeks. It is checked by the common rules plus a week
 * interval range.
 */
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    public class WeeklySchedule : CommonSchedule
    {
        #region Constructors

        public WeeklySchedule()
        {
            
        }

        #endregion Constructors

        #region Public Properties

        public const string OdataType = "#Schedules.WeeklySchedule";
        public const int MinimumInterval = 1;
        public const int MaximumInterval = 52;

        public int IntervalInWeeks { get; set; }

        #endregion

        public class WeeklyScheduleValidator : CommonSchedule.CommonScheduleValidator<WeeklySchedule>
        {
            public WeeklyScheduleValidator(ManagementServer.Web.Common.Providers.IUserTimeZoneProvider userTimeZoneProvider) : base(userTimeZoneProvider)
            {
                // Accepts 1 to 52 inclusive, so an interval of more than 52 weeks cannot be
                // entered, and the unset default of 0 fails.
                RuleFor(x => x.IntervalInWeeks).InclusiveBetween(MinimumInterval, MaximumInterval);
            }
        }
    }
}
