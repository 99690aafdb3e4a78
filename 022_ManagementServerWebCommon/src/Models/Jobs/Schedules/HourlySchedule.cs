/*
 * Schedule that repeats every given number of hours. It is checked by the common start-time and
 * runtime rules plus an hour interval rule.
 */
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    public class HourlySchedule : CommonSchedule
    {
        #region Constructors

        public HourlySchedule()
        {

        }

        #endregion Constructors

        #region Public Properties

        public const string OdataType = "#Schedules.HourlySchedule";
        public const int MinimumInterval = 1;
        public const int MaximumInterval = 23;

        public int IntervalInHours { get; set; }

        #endregion

        public class HourlyScheduleValidator : CommonSchedule.CommonScheduleValidator<HourlySchedule>
        {
            #region Constructors

            public HourlyScheduleValidator(ManagementServer.Web.Common.Providers.IUserTimeZoneProvider userTimeZoneProvider)
                : base(userTimeZoneProvider)
            {
                // Accepts 1 to 23 inclusive. The default of 0 on a newly built schedule fails, so
                // callers must set the interval.
                RuleFor(x => x.IntervalInHours).InclusiveBetween(MinimumInterval, MaximumInterval);
            }

            #endregion Constructors
        }
    }
}
