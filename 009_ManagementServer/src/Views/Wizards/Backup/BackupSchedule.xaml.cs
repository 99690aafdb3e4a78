/*
 * Drives the Schedule page of the backup wizard. It sets default dates and times, shows or hides
 * the first-run and repeat panels for whichever schedule type button is checked, and checks the
 * inputs when the wizard asks for validation. At first load the frequency buttons are locked when
 * the page is read-only, or when Hyper-V is on without Sfrb. Validation first clears every old
 * error and then checks only the fields that the checked schedule type and time mode use. It marks
 * each failing control, focuses the first one, and hands a result holding all messages to
 * OnValidateCompleted on the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common.Helpers.Extensions;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Input;

namespace ManagementServer.Views.Wizards.Backup
{
    public partial class BackupSchedule
    {
        /// <summary>
        /// The flag comes in here, but IsHyperV, IsSfrbEnabled and IsReadOnly are plain settable
        /// properties. A caller sets them after construction, so they are read only later, in the
        /// first-load handler and in the selection handler.
        /// </summary>
        public BackupSchedule(bool isVirtualizationEnabled)
        {
            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            InitializeComponent();

            IsVirtualizationEnabled = isVirtualizationEnabled;
            Header = "Schedule";
            NoScheduleRadioButton.IsChecked = true;
            // Both the visible range and the pickable range run from the SqlDateTime minimum to
            // the calendar maximum. Validate still rejects dates above SqlDateTime.MaxValue.
            dpDate.DisplayDateStart = SqlDateTime.MinValue;
            dpDate.DisplayDateEnd = RadCalendar.MaxDate;
            dpDate.SelectableDateStart = SqlDateTime.MinValue;
            dpDate.SelectableDateEnd = RadCalendar.MaxDate;
            dpDate.SelectedDate = DateTime.Today;
            // Random time is the default mode. Its bounds pickers are the ones checked by Validate
            // until the user switches to a specific time.
            rbRandomTime.IsChecked = true;
            rbSpecificTime.IsChecked = false;
            // Seeds the specific-time picker, so switching to that mode starts with a value that
            // already passes the null check in Validate.
            tpTime.SelectedTime = DateTime.Now.TimeOfDay;

            // The lock decision is deferred to the first load instead of being made here, because
            // the properties it reads are not yet set when the constructor runs.
            BaseControl.FirstLoaded += BackupSchedule_FirstLoaded;
            // ReSharper restore DoNotCallOverridableMethodsInConstructor
        }

        public bool IsVirtualizationEnabled { get; set; }

        public bool IsHyperV { get; set; }

        public bool IsSfrbEnabled { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Example: IsHyperV true and IsSfrbEnabled false gives false, and so does IsReadOnly true
        /// regardless of the others. Every other combination enables the buttons.
        /// </summary>
        public void BackupSchedule_FirstLoaded(object sender, EventArgs e)
        {
            if( (!IsSfrbEnabled && IsHyperV) || IsReadOnly)
            {
                EnableOrDisableScheduleTabs(false);
            }
            else
            {
                EnableOrDisableScheduleTabs(true);
            }
        }

        /// <summary>
        /// The DoWorkEventArgs signature runs this as background work, but the checks read and mark
        /// UI controls, so the body is queued to the dispatcher. The result then goes out through
        /// OnValidateCompleted rather than through e.Result.
        /// </summary>
        protected override void Validate(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // ReSharper disable PossibleNullReferenceException
            Dispatcher.BeginInvoke(() =>
            // ReSharper restore PossibleNullReferenceException
            {
                var isValid = true;
                var errorMessages = new List<string>();

                // Every field's error is cleared up front, including fields the current schedule
                // type will not check. A mark left from an earlier pass under another schedule
                // type would otherwise stay visible.
                dpDate.ClearValidationError();
                tpRandomLowerBound.ClearValidationError();
                tpRandomUpperBound.ClearValidationError();
                tpTime.ClearValidationError();
                tbRepeatMinutes.ClearValidationError();
                tbRepeateSeconds.ClearValidationError();
                tbRepeatHours.ClearValidationError();
                tbRepeatDays.ClearValidationError();
                tbRepeatWeeks.ClearValidationError();
                tbRepeatDayOfMonth.ClearValidationError();
                tbRepeatMonths.ClearValidationError();

                // With No schedule checked, none of the checks run, so the page is valid with an
                // empty message list.
                if (NoScheduleRadioButton.IsChecked.Value == false)
                {
                    // The null check and the range check form an else-if pair, so the date control
                    // gets at most one message per pass.
                    if (dpDate.SelectedDate == null)
                    {
                        var errorMessage = ApplicationStrings.FirstRunDateIsRequired;
                        errorMessages.Add(errorMessage);
                        dpDate.SetValidation(errorMessage);
                        dpDate.RaiseValidationError();
                        // isValid is still true only before the first failure. Focus therefore
                        // lands on the earliest failing control in check order, and each later
                        // failure only adds its message and mark. Example: a missing date and a
                        // missing lower bound focus the date picker.
                        if(isValid)
                        {
                            dpDate.Focus();
                        }
                        isValid = false;                        
                    }
                    else if (dpDate.SelectedDate < SqlDateTime.MinValue || dpDate.SelectedDate > SqlDateTime.MaxValue)
                    {
                        var errorMessage = string.Format(ApplicationStrings.FirstRunDateMustBeBetween0And1, 
                                                            SqlDateTime.MinValue.ToLongDateString(), 
                                                            SqlDateTime.MaxValue.ToLongDateString());
                        errorMessages.Add(errorMessage);
                        dpDate.SetValidation(errorMessage);
                        dpDate.RaiseValidationError();
                        if (isValid)
                        {
                            dpDate.Focus();
                        }
                        isValid = false;
                    }

                    // Random and specific time are exclusive. Only the pickers of the checked mode
                    // are tested, so an empty picker in the other mode never blocks the page.
                    if (rbRandomTime.IsChecked.Value)    
                    {
                       // The two bounds are checked independently, so both can fail in one pass.
                       // Their order relative to each other is not checked.
                       if(tpRandomLowerBound.SelectedTime == null )                             
                       {
                         var errorMessage= ApplicationStrings.LowerBoundRandomTimeIsRequired;
                         errorMessages.Add(errorMessage);
                         tpRandomLowerBound.SetValidation(errorMessage);
                         tpRandomLowerBound.RaiseValidationError();
                         if (isValid)
                         {
                             tpRandomLowerBound.Focus();
                         }
                         isValid = false; 
                       }
                       if (tpRandomUpperBound.SelectedTime == null)
                       {
                           var errorMessage = ApplicationStrings.UpperBoundRandomTimeIsRequired;
                           errorMessages.Add(errorMessage);
                           tpRandomUpperBound.SetValidation(errorMessage);
                           tpRandomUpperBound.RaiseValidationError();
                           if (isValid)
                           {
                               tpRandomUpperBound.Focus();
                           }
                           isValid = false;
                       }
                    }
                    else if (rbSpecificTime.IsChecked.Value)
                    {
                        if (tpTime.SelectedTime == null)
                        {
                            var errorMessage = ApplicationStrings.SpecificTimeIsRequired;
                            errorMessages.Add(errorMessage);
                            tpTime.SetValidation(errorMessage);
                            tpTime.RaiseValidationError();
                            if (isValid)
                            {
                                tpTime.Focus();
                            }
                            isValid = false;
                        }
                    }

                    // Exactly one frequency branch runs. Each repeat text box is tested with
                    // IsNumberValid on its ContentText, and only the boxes of the checked
                    // frequency are tested.
                    if( MinuteRadioButton.IsChecked.Value)
                    {
                        var tbRepeatMinutesText = tbRepeatMinutes.ContentText;
                        if (!tbRepeatMinutesText.IsNumberValid())
                        {
                            var errorMessage = ApplicationStrings.RepeatMinutesMustBeBetween0_2147483647;
                            errorMessages.Add(errorMessage);
                            tbRepeatMinutes.SetValidation(errorMessage);
                            tbRepeatMinutes.RaiseValidationError();
                            if (isValid)
                            {
                                tbRepeatMinutes.Focus();
                            }
                            isValid = false;
                        }

                        // The minute schedule has two fields, minutes and seconds. Both are
                        // checked even when the first fails, so both messages can appear together.
                        var tbRepeateSecondsText = tbRepeateSeconds.ContentText;
                        if (!tbRepeateSecondsText.IsNumberValid())
			{
			    var errorMessage = ApplicationStrings.RepeatSecondsMustBeBetween0_2147483647;
			    errorMessages.Add(errorMessage);
			    tbRepeateSeconds.SetValidation(errorMessage);                            
			    tbRepeateSeconds.RaiseValidationError();
			    if (isValid)
			    {
				tbRepeateSeconds.Focus();
                            }
                            isValid = false;
			}
                    }
                    else if(HourlyRadioButton.IsChecked.Value)
                    {
                        var tbRepeatHoursText = tbRepeatHours.ContentText;
                        if (!tbRepeatHoursText.IsNumberValid())
			{
			    var errorMessage = ApplicationStrings.RepeatHoursMustBeBetween0_2147483647;
			    errorMessages.Add(errorMessage);
			    tbRepeatHours.SetValidation(errorMessage);
			    tbRepeatHours.RaiseValidationError();
			    if (isValid)
			    {
				tbRepeatHours.Focus();
                            }
                            isValid = false;
			}
                    }
                    else if(DailyRadioButton.IsChecked.Value)
                    {
                        var tbRepeatDaysText = tbRepeatDays.ContentText;
                        if (!tbRepeatDaysText.IsNumberValid())
			{
			    var errorMessage = ApplicationStrings.RepeatDaysMustBeBetween0_2147483647;
			    errorMessages.Add(errorMessage);
			    tbRepeatDays.SetValidation(errorMessage);
			    tbRepeatDays.RaiseValidationError();
			    if (isValid)
			    {
				tbRepeatDays.Focus();
                            }
                            isValid = false;
			}

			// The weekday rule adds only a message and sets isValid. No checkbox is marked or
			// focused, so the message list is the only place this error shows.
			if( cbSunday.IsChecked.Value == false && cbMonday.IsChecked.Value == false &&
                            cbTuesday.IsChecked.Value == false && cbWednesday.IsChecked.Value == false &&
                            cbThursday.IsChecked.Value == false && cbFriday.IsChecked.Value == false &&
                            cbSaturday.IsChecked.Value == false)
                        {
                            var errorMessage = ApplicationStrings.AtLeastOneDayOfTheWeekIsRequired;
                            errorMessages.Add(errorMessage);
                            isValid = false;
                        }                     
                    }
                    else if(WeeklyRadioButton.IsChecked.Value)
                    {
                        var tbRepeatWeeksText = tbRepeatWeeks.ContentText;
                        if (!tbRepeatWeeksText.IsNumberValid())
			{
			    var errorMessage = ApplicationStrings.RepeatWeeksMustBeBetween0_2147483647;
			    errorMessages.Add(errorMessage);
			    tbRepeatWeeks.SetValidation(errorMessage);
			    tbRepeatWeeks.RaiseValidationError();
			    if (isValid)                
			    {
				tbRepeatWeeks.Focus();
                            }
                            isValid = false;
			}
                    }
                    else if(MonthlyRadioButton.IsChecked.Value)
                    {
                        var tbRepeatDayOfMonthText = tbRepeatDayOfMonth.ContentText;
                        // The monthly schedule checks the day-of-month box and the months box in
                        // turn. Each one gets its own mark, and focus goes to whichever fails
                        // first.
                        if (!tbRepeatDayOfMonthText.IsNumberValid())
			{
			    var errorMessage = ApplicationStrings.RepeatMonthsMustBeBetween1_31;
			    errorMessages.Add(errorMessage);
			    tbRepeatDayOfMonth.SetValidation(errorMessage);
			    tbRepeatDayOfMonth.RaiseValidationError();
			    if (isValid)
			    {
				tbRepeatDayOfMonth.Focus();
                            }
                            isValid = false;
			}

			var tbRepeatMonthsText = tbRepeatMonths.ContentText;
                        if (!tbRepeatMonthsText.IsNumberValid())
			{
			    var errorMessage = ApplicationStrings.RepeatMonthsMustBeBetween0_2147483647;
			    errorMessages.Add(errorMessage);
			    tbRepeatMonths.SetValidation(errorMessage);
			    tbRepeatMonths.RaiseValidationError();
			    if (isValid)
			    {
				tbRepeatMonths.Focus();
                            }
                            isValid = false;
			}
                    }
                    else if (OneTimeRadioButton.IsChecked.Value == false)
                    {
                        throw new NotSupportedException("Schedule");
                    }
                }

                // The caller's e.Argument is passed back in the result, so the wizard can match
                // the completion to its request. The completion is reported with no error and not
                // cancelled.
                var validationResult = new WizardPageValidationResult { IsValid = isValid, ErrorMessages = errorMessages, EventArgs = e.Argument };
                var condition = new RunWorkerCompletedEventArgs(validationResult, null, false);                
                OnValidateCompleted(sender, condition);
            });
        }

        /// <summary>
        /// Touches only the frequency buttons. No schedule and One Time stay usable when flag is
        /// false, so a locked page can still switch between those two.
        /// </summary>
        private void EnableOrDisableScheduleTabs(bool flag)
        {
            DailyRadioButton.IsEnabled = flag;
            MonthlyRadioButton.IsEnabled = flag;
            HourlyRadioButton.IsEnabled = flag;
            MinuteRadioButton.IsEnabled = flag;
            WeeklyRadioButton.IsEnabled = flag;
            MonthlyRadioButton.IsEnabled = flag;
        }

        private void OnTypeOfScheduleSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Radio buttons of other types, or a null sender, skip the visibility update. The
            // maximum-runtime rule at the end still applies to them.
            var tabSelectionSender = sender as RadRadioButton;

            if (null != tabSelectionSender)
            {
                // Only the newly checked button drives the layout. The handler also fires for the
                // button being unchecked, and that call must not overwrite the layout.
                if (tabSelectionSender.IsChecked.Value)
                {
                    // The defaults describe a repeating schedule: the first-run and repeat groups
                    // and maximum runtime are shown, and every per-frequency panel is collapsed.
                    // Each case then changes only what differs.
                    var firstRunVisibility = Visibility.Visible;
                    var firstRunHeader = ApplicationStrings.FirstRun;

                    var repeaterEveryVisibility = Visibility.Visible;
                    var repeateyEveryHeader = ApplicationStrings.RepeatEvery;

                    //Schedule Visiblities
                    var repeatByMinutesVisibility = Visibility.Collapsed;
                    var repeatByHourlyVisibility = Visibility.Collapsed;
                    var repeatByDaysVisibility = Visibility.Collapsed;
                    var repeatByWeekVisibility = Visibility.Collapsed;
                    var repeatByMonthVisibility = Visibility.Collapsed;
                    var maximumRuntimeVisibility = Visibility.Visible;


                    // Without virtualization, every change of schedule type resets the first-run
                    // date to today. With virtualization, the picked date is kept.
                    if (IsVirtualizationEnabled == false)
                    {
                        dpDate.SelectedDate = DateTime.Today;
                    }

                    // The match is on the button's displayed Content text. A label that matches no
                    // case leaves the defaults, so every detail panel stays collapsed.
                    switch (tabSelectionSender.Content.ToString())
                    {
                        case "No schedule":
                            firstRunVisibility = Visibility.Collapsed;
                            repeaterEveryVisibility = Visibility.Collapsed;
                            maximumRuntimeVisibility = Visibility.Collapsed;
                            break;
                        case "One Time":
                            firstRunHeader = ApplicationStrings.RunOn;
                            repeaterEveryVisibility = Visibility.Collapsed;
                            break;
                        case "Minute":
                            repeatByMinutesVisibility = Visibility.Visible;
                            break;
                        case "Hourly":
                            repeatByHourlyVisibility = Visibility.Visible;
                            break;
                        case "Daily":
                            repeatByDaysVisibility = Visibility.Visible;
                            break;
                        case "Weekly":
                            repeatByWeekVisibility = Visibility.Visible;
                            break;
                        case "Monthly":
                            // The monthly panel uses the shorter Repeat header instead of Repeat
                            // every.
                            repeateyEveryHeader = ApplicationStrings.Repeat;
                            repeatByMonthVisibility = Visibility.Visible;
                            break;
                    }

                    gbFirstRun.Visibility = firstRunVisibility;
                    gbFirstRun.Header = firstRunHeader;

                    gbRepeat.Visibility = repeaterEveryVisibility;
                    gbRepeat.Header = repeateyEveryHeader;

                    spRepeatByMinute.Visibility = repeatByMinutesVisibility;
                    spRepeatByHour.Visibility = repeatByHourlyVisibility;
                    spRepeatByDay.Visibility = repeatByDaysVisibility;
                    spRepeatByWeek.Visibility = repeatByWeekVisibility;
                    spRepeatByMonth.Visibility = repeatByMonthVisibility;
                    spMaximumRuntime.Visibility = maximumRuntimeVisibility;

                    // The weekday checkbox group follows the daily panel, so it is visible only
                    // for the Daily schedule, matching the weekday rule in Validate.
                    gbRepeatDay.Visibility = repeatByDaysVisibility;
                }
            }

            // Runs after the switch on every call and overrides its choice. With virtualization on
            // and not Hyper-V, maximum runtime stays hidden for every schedule type.
            if (IsVirtualizationEnabled && IsHyperV == false)
            {
                spMaximumRuntime.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Both time-mode buttons can route here. The state of each button is read on every click
        /// rather than taken from the sender.
        /// </summary>
        private void OnRandomTimeRadioButtonClick(object sender, RoutedEventArgs e)
        {
            bool randomTimeCheck =  false;

            // A null IsChecked is treated as unchecked, so the matching inputs are disabled.
            if(rbRandomTime.IsChecked != null)
            {
                randomTimeCheck = rbRandomTime.IsChecked.Value;
            }

            ccRandomTime.IsEnabled = randomTimeCheck;            
            if(randomTimeCheck == false)
            {
                // The bounds are disabled in this state and skipped by Validate, so their old
                // marks are cleared here instead of waiting for the next validation.
                tpRandomLowerBound.ClearValidationError();
                tpRandomUpperBound.ClearValidationError();
            }

            bool specificTimeCheck = false;
            if(rbSpecificTime.IsChecked != null )
            {
                specificTimeCheck = rbSpecificTime.IsChecked.Value;
            }

            tpTime.IsEnabled = specificTimeCheck;
            if(specificTimeCheck == false)
            {
                // The same applies to the specific-time picker: once disabled, its stale error is
                // removed at once.
                tpTime.ClearValidationError();
            }
        }
    }
}
