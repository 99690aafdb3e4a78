/*
 * View model for the periodic used-space recalculation toggle and its interval. Its nested
 * FluentValidation validator requires an interval that is either exactly minus one millisecond or
 * between one minute and 99 days, 23 hours and 59 minutes, and it reports rejected input in
 * readable form.
 */
using FluentValidation;
using Humanizer;
using Humanizer.Localisation;
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Razor.Models.Settings
{
    public class UsedSpaceSettingsViewModel
    {
        [Display(Name = "Periodically recalculate cloud storage account used space and backup client license storage quota and subscription expiration dates")]
        public bool PeriodicallyRecalculateUsedSpace { get; set; }

        public TimeSpan? Interval { get; set; }

        public class UsedSpaceSettingsViewModelValidator : AbstractValidator<UsedSpaceSettingsViewModel>
        {
            public UsedSpaceSettingsViewModelValidator()
            {
                RuleFor(x => x.Interval)
                    .NotNull()
                    .Must(x => x == null || x == TimeSpan.FromMilliseconds(-1) || (x >= TimeSpan.FromMinutes(1) && x <= new TimeSpan(99, 23, 59, 0)))
                    .WithMessage(x => $"'{{PropertyName}}' must be between '1 minute' and '99 days, 23 hours, and 59 minutes'. You entered {x.Interval.Value.Humanize(3, maxUnit: TimeUnit.Day, minUnit: TimeUnit.Minute)}.");
            }
        }
    }
}
