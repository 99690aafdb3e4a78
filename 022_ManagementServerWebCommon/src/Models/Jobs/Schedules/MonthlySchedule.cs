/*
 * Schedule that repeats every given number of months on a fixed day of the month. Its validator
 * adds range checks for both values to the inherited start-time and runtime rules.
 */
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    public class MonthlySchedule : CommonSchedule
    {
        #region Constructors

        public MonthlySchedule()
        {
            
        }

        #endregion Constructors

        #region Public Properties

        public const string OdataType = "#Schedules.MonthlySchedule";
        public const int MinimumInterval = 1;
        public const int MaximumInterval = 12;

        public const int MinimumDayOfMonth = 1;
        public const int MaximumDayOfMonth = 31;

        public int DayOfMonth { get; set; }
        public int IntervalInMonths { get; set; }

        #endregion

        public class MonthlyScheduleValidator : CommonSchedule.CommonScheduleValidator<MonthlySchedule>
        {
            public MonthlyScheduleValidator(ManagementServer.Web.Common.Providers.IUserTimeZoneProvider userTimeZoneProvider) : base(userTimeZoneProvider)
            {
                RuleFor(x => x.IntervalInMonths).InclusiveBetween(MinimumInterval, MaximumInterval);
                // Any day from 1 to 31 passes whatever the month, so day 31 is accepted even
                // though shorter months have no such day.
                RuleFor(x => x.DayOfMonth).InclusiveBetween(MinimumDayOfMonth, MaximumDayOfMonth);
            }
        }
    }
}
