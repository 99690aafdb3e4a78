/*
 * Schedule that repeats after a number of minutes plus seconds. Its validator requires each part
 * to be from 0 to 59 and at least one of the two to be nonzero.
 */
using FluentValidation;
using Kendo.Mvc.Extensions;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    public class MinuteSchedule : CommonSchedule
    {
        #region Constructors

        public MinuteSchedule()
        {

        }

        #endregion Constructors

        #region Public Properties

        public const string OdataType = "#Schedules.MinuteSchedule";
        public const int MinimumInterval = 0;
        public const int MaximumInterval = 59;

        public int IntervalInMinutes { get; set; }
        public int IntervalInSeconds { get; set; }

        #endregion

        public class MinuteScheduleValidator : CommonSchedule.CommonScheduleValidator<MinuteSchedule>
        {
            public MinuteScheduleValidator(ManagementServer.Web.Common.Providers.IUserTimeZoneProvider userTimeZoneProvider) : base(userTimeZoneProvider)
            {
                var message = $"Either '{nameof(IntervalInMinutes).SplitPascalCase()}' or '{nameof(IntervalInSeconds).SplitPascalCase()}' must be between 1 and {MinuteSchedule.MaximumInterval}. You entered {0}.";
                // With CascadeMode.Stop, the second check is skipped once the 0–59 range fails.
                // The 1–59 check runs only when seconds are 0, so minutes=0 with seconds=30
                // passes. When both are 0, both properties fail with the shared message, which is
                // attached only to that second check.
                RuleFor(x => x.IntervalInMinutes).Cascade(CascadeMode.Stop).InclusiveBetween(0, MaximumInterval).InclusiveBetween(1, MaximumInterval).When(x => x.IntervalInSeconds == 0, ApplyConditionTo.CurrentValidator).WithMessage(message);
                RuleFor(x => x.IntervalInSeconds).Cascade(CascadeMode.Stop).InclusiveBetween(0, MaximumInterval).InclusiveBetween(1, MaximumInterval).When(x => x.IntervalInMinutes == 0, ApplyConditionTo.CurrentValidator).WithMessage(message);
            }
        }
    }
}
