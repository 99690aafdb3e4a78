/*
 * Shows a modal Telerik window where a user picks a kind of job schedule (none, once, every N
 * minutes, hours, days, weeks or months) and edits its fields, with FluentValidation checks run
 * through a Blazor EditContext. The value being edited is the base class's Context, exposed here
 * as Schedule. Switching kinds replaces Context with a remembered instance of the chosen kind and
 * carries the start time and maximum run time across. UpdateEditContext then rebuilds the
 * validator and EditContext around the new object. OnInitializedAsync must seed the remembered
 * instance before the first render, and each change of Schedule must be followed by
 * UpdateEditContext so the forms and validation point at the live object. The render tree is built
 * by hand, and each typed cast of Schedule is read only inside the branch that matches its runtime
 * type.
 */
using Blazored.FluentValidation;
using FluentValidation;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using TimeZoneConverter;

namespace ManagementServer.Web.Razor.Components
{
    /// <summary>
    /// Edits a Schedule through the EditableContextWindow base, which supplies Context,
    /// EditContext, Editable, Visible and the OK, cancel and hide hooks used below.
    /// </summary>
    public class BackupSchedule : EditableContextWindow<Schedule>
    {
        /// <summary>
        /// Passed to AddFluentValidation in UpdateEditContext; the same instance is reused for
        /// every EditContext built there.
        /// </summary>
        private readonly FluentValidationValidator fluentValidationValidator = new FluentValidationValidator();

        /// <summary>
        /// Holds one remembered instance per schedule kind, so values typed under one kind survive
        /// switching away and back again. OnInitializedAsync replaces the instance matching the
        /// incoming Context with Context itself.
        /// </summary>
        private NoSchedule previousNoSchedule = new NoSchedule();
        /// <summary>
        /// The defaults start one hour after the component is constructed, in UTC.
        /// </summary>
        private OneTimeSchedule previousOneTimeSchedule = new OneTimeSchedule()
        {
            StartDateTime = DateTime.UtcNow.AddHours(1),
        };
        private MinuteSchedule previousMinuteSchedule = new MinuteSchedule()
        {
            StartDateTime = DateTime.UtcNow.AddHours(1),
            IntervalInMinutes = 5
        };
        private HourlySchedule previousHourlySchedule = new HourlySchedule()
        {
            StartDateTime = DateTime.UtcNow.AddHours(1),
            IntervalInHours = 1,
        };
        /// <summary>
        /// The Aggregate ORs every value of the DaysOfWeek enum together, so a fresh daily schedule
        /// starts with every defined day flag set.
        /// </summary>
        private DailySchedule previousDailySchedule = new DailySchedule()
        {
            StartDateTime = DateTime.UtcNow.AddHours(1),
            IntervalInDays = 1,
            DaysOfTheWeek = Enum.GetValues(typeof(DaysOfWeek)).Cast<DaysOfWeek>().Aggregate(default(DaysOfWeek), (x, y) => x | y)
        };
        private WeeklySchedule previousWeeklySchedule = new WeeklySchedule()
        {
            StartDateTime = DateTime.UtcNow.AddHours(1),
            IntervalInWeeks = 1,
        };
        private MonthlySchedule previousMonthlySchedule = new MonthlySchedule()
        {
            StartDateTime = DateTime.UtcNow.AddHours(1),
            IntervalInMonths = 1,
            DayOfMonth = 1,
        };

        /// <summary>
        /// Holds the start time and maximum run time captured from the schedule being left, which
        /// are copied into the schedule being entered. Switching away from NoSchedule leaves them
        /// untouched, so the last captured values carry over.
        /// </summary>
        private DateTime previousStartDateTime = DateTime.UtcNow.AddHours(1);
        private int? previousMaximumRunTimeInMinutes;

        /// <summary>
        /// Translates System.DayOfWeek, a plain sequential enum, into the DaysOfWeek flags held in
        /// DailySchedule.DaysOfTheWeek. All seven days are present, so lookups for values from Days
        /// never miss.
        /// </summary>
        private static readonly Dictionary<DayOfWeek, DaysOfWeek> DayMap = new Dictionary<DayOfWeek, DaysOfWeek>() {
            {DayOfWeek.Sunday, DaysOfWeek.Sunday},
            {DayOfWeek.Monday, DaysOfWeek.Monday},
            {DayOfWeek.Tuesday, DaysOfWeek.Tuesday},
            {DayOfWeek.Wednesday, DaysOfWeek.Wednesday},
            {DayOfWeek.Thursday, DaysOfWeek.Thursday},
            {DayOfWeek.Friday, DaysOfWeek.Friday},
            {DayOfWeek.Saturday, DaysOfWeek.Saturday},
        };

        /// <summary>
        /// Replaced on every UpdateEditContext call, because each schedule kind gets its own
        /// validator.
        /// </summary>
        private IValidator scheduleValidator;

        public EventCallback ScheduleTypeChanged { get; set; }

        /// <summary>
        /// Received from an ancestor and passed on into the window content by BuildWindowContent.
        /// </summary>
        [CascadingParameter]
        private TimeZoneInfo UserTimeZoneInfo { get; set; }

        [CascadingParameter]
        private CultureInfo UserCultureInfo { get; set; }

        /// <summary>
        /// Handed to the validator factory in UpdateEditContext.
        /// </summary>
        [Inject]
        private Common.Providers.IUserTimeZoneProvider UserTimeZoneProvider { get; set; }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Assigns Context and raises OnContextChanged only when the reference differs, so
        /// re-selecting the current kind sends no notification.
        /// </summary>
        private Schedule Schedule
        {
            get => Context;
            set
            {
                if (Context != value)
                {
                    Context = value;
                    OnContextChanged.InvokeAsync(value);
                }
            }
        }

        /// <summary>
        /// These are typed views of Schedule, and each is null unless Schedule has that runtime
        /// type. Each is therefore read only in render branches or handlers reached for that type.
        /// CommonSchedule backs the start time and maximum run time shown for every kind except
        /// NoSchedule.
        /// </summary>
        private CommonSchedule CommonSchedule => Schedule as CommonSchedule;

        private MinuteSchedule MinuteSchedule => Schedule as MinuteSchedule;

        private HourlySchedule HourlySchedule => Schedule as HourlySchedule;

        private DailySchedule DailySchedule => Schedule as DailySchedule;

        private WeeklySchedule WeeklySchedule => Schedule as WeeklySchedule;

        private MonthlySchedule MonthlySchedule => Schedule as MonthlySchedule;

        /// <summary>
        /// Enum.GetValues returns the values sorted by number, so this yields Sunday first and
        /// Saturday last.
        /// </summary>
        private IEnumerable<DayOfWeek> Days => Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>();

        /// <summary>
        /// Points the remembered instance for the incoming kind at Context itself. Switching away
        /// and back then returns to the object being edited rather than to a default.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            switch (Context)
            {
                case NoSchedule noSchedule:
                    {
                        previousNoSchedule = noSchedule;

                        break;
                    }
                case OneTimeSchedule oneTimeSchedule:
                    {
                        previousOneTimeSchedule = oneTimeSchedule;

                        break;
                    }
                case MinuteSchedule minuteSchedule:
                    {
                        previousMinuteSchedule = minuteSchedule;

                        break;
                    }
                case HourlySchedule hourlySchedule:
                    {
                        previousHourlySchedule = hourlySchedule;

                        break;
                    }
                case DailySchedule dailySchedule:
                    {
                        previousDailySchedule = dailySchedule;

                        break;
                    }
                case WeeklySchedule weeklySchedule:
                    {
                        previousWeeklySchedule = weeklySchedule;

                        break;
                    }
                case MonthlySchedule monthlySchedule:
                    {
                        previousMonthlySchedule = monthlySchedule;

                        break;
                    }

                // Any Schedule subclass not listed above is rejected here.
                default:
                    {
                        throw new NotSupportedException($"Schedule type: {Context.GetType()}");
                    }
            }

            // Builds the validator and EditContext before the first render, since both forms bind
            // to EditContext.
            UpdateEditContext();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Marks the two ends of the row of day buttons. With Days running from Sunday to Saturday,
        /// Sunday gets k-group-start, Saturday gets k-group-end and Wednesday gets an empty class.
        /// </summary>
        private protected string GetButtonClass(DayOfWeek day)
        {
            if (day == Days.First())
            {
                return "k-group-start";
            }

            if (day == Days.Last())
            {
                return "k-group-end";
            }

            return string.Empty;
        }

        /// <summary>
        /// Requires Schedule to be a DailySchedule; it is called only from
        /// BuildDaysOfTheWeekTemplate, which is rendered in the daily branch.
        /// </summary>
        private protected bool IsDaySelected(DayOfWeek day)
        {
            var dayOfWeek = DayMap[day];

            return DailySchedule.DaysOfTheWeek.HasFlag(dayOfWeek);
        }

        /// <summary>
        /// Flips one day flag and revalidates. For example, with Monday and Friday set, toggling
        /// Monday clears its bit and leaves Friday; toggling Tuesday next adds Tuesday's bit.
        /// </summary>
        private protected void ToggleDay(DayOfWeek day)
        {
            var dayOfWeek = DayMap[day];

            if (DailySchedule.DaysOfTheWeek.HasFlag(dayOfWeek))
            {
                DailySchedule.DaysOfTheWeek &= ~dayOfWeek;
            }
            else
            {
                DailySchedule.DaysOfTheWeek |= dayOfWeek;
            }

            // Revalidating here refreshes the messages, because the toggle buttons change the
            // model directly rather than through a bound input.
            EditContext.Validate();
        }

        /// <summary>
        /// Switches the edited schedule to newScheduleType in two phases. It first captures the
        /// start time and maximum run time from the current schedule, then copies them into the
        /// remembered instance of the target kind and makes that instance Schedule. Kind-specific
        /// fields such as intervals stay with each remembered instance. For example, switching an
        /// hourly schedule that starts at 10:00 with a 30 minute limit to Daily gives the daily
        /// instance 10:00 and 30, while it keeps its own interval and days.
        /// </summary>
        private void OnScheduleTypeButtonClicked(Type newScheduleType)
        {
            switch (Schedule)
            {
                // NoSchedule has no start time or run time, so the previously captured values are
                // kept.
                case NoSchedule _:
                    {
                        break;
                    }
                case OneTimeSchedule oneTimeSchedule:
                    {
                        previousStartDateTime = oneTimeSchedule.StartDateTime;

                        previousMaximumRunTimeInMinutes = oneTimeSchedule.MaximumRuntimeInMinutes;

                        break;
                    }
                case MinuteSchedule minuteSchedule:
                    {
                        previousStartDateTime = minuteSchedule.StartDateTime;

                        previousMaximumRunTimeInMinutes = minuteSchedule.MaximumRuntimeInMinutes;

                        break;
                    }
                case HourlySchedule hourlySchedule:
                    {
                        previousStartDateTime = hourlySchedule.StartDateTime;

                        previousMaximumRunTimeInMinutes = hourlySchedule.MaximumRuntimeInMinutes;

                        break;
                    }
                case DailySchedule dailySchedule:
                    {
                        previousStartDateTime = dailySchedule.StartDateTime;

                        previousMaximumRunTimeInMinutes = dailySchedule.MaximumRuntimeInMinutes;

                        break;
                    }
                case WeeklySchedule weeklySchedule:
                    {
                        previousStartDateTime = weeklySchedule.StartDateTime;

                        previousMaximumRunTimeInMinutes = weeklySchedule.MaximumRuntimeInMinutes;

                        break;
                    }
                case MonthlySchedule monthlySchedule:
                    {
                        previousStartDateTime = monthlySchedule.StartDateTime;

                        previousMaximumRunTimeInMinutes = monthlySchedule.MaximumRuntimeInMinutes;

                        break;
                    }

                default:
                    {
                        // Context is the value behind Schedule, so this reports the current kind.
                        throw new NotSupportedException($"Schedule type: {Context.GetType()}");
                    }
            }

            // Selecting the kind already shown copies its own values back onto itself. The
            // Schedule setter then sees the same reference and raises no change.
            if (newScheduleType == typeof(NoSchedule))
            {
                Schedule = previousNoSchedule;
            }
            else if (newScheduleType == typeof(OneTimeSchedule))
            {
                previousOneTimeSchedule.StartDateTime = previousStartDateTime;

                previousOneTimeSchedule.MaximumRuntimeInMinutes = previousMaximumRunTimeInMinutes;

                Schedule = previousOneTimeSchedule;
            }
            else if (newScheduleType == typeof(MinuteSchedule))
            {
                previousMinuteSchedule.StartDateTime = previousStartDateTime;

                previousMinuteSchedule.MaximumRuntimeInMinutes = previousMaximumRunTimeInMinutes;

                Schedule = previousMinuteSchedule;
            }
            else if (newScheduleType == typeof(HourlySchedule))
            {
                previousHourlySchedule.StartDateTime = previousStartDateTime;

                previousHourlySchedule.MaximumRuntimeInMinutes = previousMaximumRunTimeInMinutes;

                Schedule = previousHourlySchedule;
            }
            else if (newScheduleType == typeof(DailySchedule))
            {
                previousDailySchedule.StartDateTime = previousStartDateTime;

                previousDailySchedule.MaximumRuntimeInMinutes = previousMaximumRunTimeInMinutes;

                Schedule = previousDailySchedule;
            }
            else if (newScheduleType == typeof(WeeklySchedule))
            {
                previousWeeklySchedule.StartDateTime = previousStartDateTime;

                previousWeeklySchedule.MaximumRuntimeInMinutes = previousMaximumRunTimeInMinutes;

                Schedule = previousWeeklySchedule;
            }
            else if (newScheduleType == typeof(MonthlySchedule))
            {
                previousMonthlySchedule.StartDateTime = previousStartDateTime;

                previousMonthlySchedule.MaximumRuntimeInMinutes = previousMaximumRunTimeInMinutes;

                Schedule = previousMonthlySchedule;
            }
            else
            {
                throw new NotSupportedException($"Schedule type: {newScheduleType}");
            }

            // Needed after every assignment to Schedule, because the old EditContext still wraps
            // the object that was just replaced.
            UpdateEditContext();
        }

        /// <summary>
        /// Rebuilds validation around the current Schedule. It asks for the validator that matches
        /// this schedule, giving it the user time zone provider. An EditContext is tied to one
        /// model object, so a new one is created whenever Schedule is replaced. Validating at once
        /// shows errors for the new kind without waiting for user input, and StateHasChanged
        /// re-renders both forms against the new context.
        /// </summary>
        private void UpdateEditContext()
        {
            scheduleValidator = Schedule.GetValidator(Schedule, UserTimeZoneProvider);

            EditContext = new EditContext(Schedule);
            // Attaches the validator chosen for this kind, along with the shared
            // fluentValidationValidator instance, using ServiceProvider.
            EditContext.AddFluentValidation(ServiceProvider, true, scheduleValidator, fluentValidationValidator);
            EditContext.Validate();

            StateHasChanged();
        }

        /// <summary>
        /// Runs the base Cancel, sets Schedule to EditableContext.Target and rebuilds the
        /// EditContext before hiding. The form therefore reflects the restored object if the window
        /// is shown again.
        /// </summary>
        private async Task OnCancelButtonClickAsync()
        {
            Cancel();

            Schedule = EditableContext.Target;
            UpdateEditContext();

            await HideAsync();
        }

        /// <summary>
        /// The picker reports changes through OnValueChanged. Revalidating the whole context
        /// refreshes every message after a new start time is chosen.
        /// </summary>
        private void OnStartDateTimeChanged(object newValue)
        {
            EditContext.Validate();
        }

        /// <summary>
        /// Presents MaximumRuntimeInMinutes as a TimeSpan for TimeSpanFormItem, and the Display
        /// attribute takes the field's name from the shared resources. It requires a
        /// CommonSchedule, so it is used only when Schedule is not NoSchedule.
        /// </summary>
        [Display(Name = nameof(Common.Resources.SharedResources.MaximumRunTime), ResourceType = typeof(Common.Resources.SharedResources))]
        private TimeSpan? MaximumRunTime
        {
            get
            {
                // A missing limit reads as null. For example, 90 stored minutes read back as
                // 01:30:00.
                if (!CommonSchedule.MaximumRuntimeInMinutes.HasValue)
                {
                    return null;
                }

                return TimeSpan.FromMinutes(CommonSchedule.MaximumRuntimeInMinutes.Value);
            }
            set
            {
                // A cleared or zero duration stores null rather than 0.
                if (!value.HasValue || value.Value.TotalMinutes == 0)
                {
                    CommonSchedule.MaximumRuntimeInMinutes = null;

                    return;
                }

                // The cast drops fractional minutes: 01:30:00 stores 90, and 00:01:45 stores 1.
                CommonSchedule.MaximumRuntimeInMinutes = (int)value.Value.TotalMinutes;
            }
        }

        /// <summary>
        /// Builds the modal window, whose title, action buttons and content come from the fragments
        /// below. Sequence numbers are fixed for each call site, because Blazor's diffing matches
        /// frames by them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikWindow>(0);
            builder.AddAttribute(1, "Centered", true);
            builder.AddAttribute(2, "Width", "600px");
            builder.AddAttribute(3, "Height", "505px");
            builder.AddAttribute(4, "Modal", true);
            builder.AddAttribute(5, "Draggable", true);
            builder.AddAttribute(6, "Class", "window-resizable");
            builder.AddAttribute(7, "Visible", Visible);
            // Visibility changes reported by the window go to the base class handler.
            builder.AddAttribute(8, "VisibleChanged", EventCallback.Factory.Create<bool>(this, OnVisibleChangedAsync));
            builder.AddAttribute(9, "WindowTitle", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddMarkupContent(0, "<strong>Schedule</strong>");
            }));
            builder.AddAttribute(10, "WindowActions", (RenderFragment)BuildWindowActions);
            builder.AddAttribute(11, "WindowContent", (RenderFragment)BuildWindowContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// The Close action goes through OnCancelButtonClickAsync, so closing from the title bar
        /// discards edits the same way the Cancel button does.
        /// </summary>
        private void BuildWindowActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<WindowAction>(0);
            builder.AddAttribute(1, "Name", "Maximize");
            builder.CloseComponent();

            builder.OpenComponent<WindowAction>(2);
            builder.AddAttribute(3, "Name", "Close");
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelButtonClickAsync));
            builder.CloseComponent();
        }

        /// <summary>
        /// Provides the culture and time zone again as cascading values around the schedule
        /// content, so components inside the window receive them. BuildDaysOfTheWeekTemplate also
        /// reads UserCultureInfo directly.
        /// </summary>
        private void BuildWindowContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<CultureInfo>>(0);
            builder.AddAttribute(1, "Value", UserCultureInfo);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(cultureBuilder =>
            {
                cultureBuilder.OpenComponent<CascadingValue<TimeZoneInfo>>(0);
                cultureBuilder.AddAttribute(1, "Value", UserTimeZoneInfo);
                cultureBuilder.AddAttribute(2, "ChildContent", (RenderFragment)BuildScheduleContent);
                cultureBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the kind selector, the field form and a footer form. Both TelerikForm instances
        /// use the same EditContext, so the footer's OK submit sees the same validation state as
        /// the fields above it.
        /// </summary>
        private void BuildScheduleContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "BackupScheduleContent");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "window-container");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "window-tabstrip-container");

            // Disabled when the base reports that the schedule is not editable; its buttons come
            // from BuildScheduleTypeButtons.
            builder.OpenComponent<TelerikButtonGroup>(6);
            builder.AddAttribute(7, "Enabled", Editable);
            builder.AddAttribute(8, "SelectionMode", ButtonGroupSelectionMode.Single);
            builder.AddAttribute(9, "Width", "100%");
            builder.AddAttribute(10, "Class", "k-display-inline-flex");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildScheduleTypeButtons);
            builder.CloseComponent();

            // NoSchedule has no fields, so only the kind selector and the footer render for it.
            if (!(Schedule is NoSchedule))
            {
                builder.OpenComponent<TelerikForm>(12);
                builder.AddAttribute(13, "EditContext", EditContext);
                builder.AddAttribute(14, "ValidationMessageType", FormValidationMessageType.Inline);
                builder.AddAttribute(15, "Class", "window-form window-form-padding");
                builder.AddAttribute(16, "FormValidation", (RenderFragment)(validationBuilder =>
                {
                    // AddFluentValidationValidator uses sequences 0 and 1, so the summary
                    // continues at 2.
                    AddFluentValidationValidator(validationBuilder);

                    validationBuilder.OpenComponent<DistinctValidationSummary>(2);
                    validationBuilder.CloseComponent();
                }));
                builder.AddAttribute(17, "FormItems", (RenderFragment)BuildScheduleFormItems);
                builder.AddAttribute(18, "FormButtons", (RenderFragment)(buttonsBuilder => { }));
                builder.CloseComponent();
            }

            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "window-footer");

            // Always rendered with no items, so OK and Cancel stay available even for NoSchedule.
            builder.OpenComponent<TelerikForm>(21);
            builder.AddAttribute(22, "EditContext", EditContext);
            builder.AddAttribute(23, "ValidationMessageType", FormValidationMessageType.Inline);
            builder.AddAttribute(24, "Class", "window-form");
            builder.AddAttribute(25, "FormValidation", (RenderFragment)AddFluentValidationValidator);
            builder.AddAttribute(26, "FormItems", (RenderFragment)(itemsBuilder => { }));
            builder.AddAttribute(27, "FormButtons", (RenderFragment)BuildFooterButtons);
            builder.CloseComponent();

            builder.CloseElement();

            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Adds one toggle per kind, in the order shown to the user. The Type passed in is what
        /// OnScheduleTypeButtonClicked switches to.
        /// </summary>
        private void BuildScheduleTypeButtons(RenderTreeBuilder builder)
        {
            AddScheduleTypeButton(builder, "None", typeof(NoSchedule));
            AddScheduleTypeButton(builder, "Once", typeof(OneTimeSchedule));
            AddScheduleTypeButton(builder, "Minute", typeof(MinuteSchedule));
            AddScheduleTypeButton(builder, "Hourly", typeof(HourlySchedule));
            AddScheduleTypeButton(builder, "Daily", typeof(DailySchedule));
            AddScheduleTypeButton(builder, "Weekly", typeof(WeeklySchedule));
            AddScheduleTypeButton(builder, "Monthly", typeof(MonthlySchedule));
        }

        /// <summary>
        /// Selected is true when Schedule is an instance of scheduleType, which highlights the
        /// button for the current kind. The click lambda captures this call's scheduleType.
        /// </summary>
        private void AddScheduleTypeButton(RenderTreeBuilder builder, string title, Type scheduleType)
        {
            builder.OpenComponent<ButtonGroupToggleButton>(0);
            builder.AddAttribute(1, "Title", title);
            builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnScheduleTypeButtonClicked(scheduleType)));
            builder.AddAttribute(3, "Selected", scheduleType.IsInstanceOfType(Schedule));
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.AddContent(0, title);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds a FluentValidationValidator component with DisableAssemblyScanning set. It takes
        /// sequences 0 and 1 of the fragment it is written into.
        /// </summary>
        private static void AddFluentValidationValidator(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FluentValidationValidator>(0);
            builder.AddAttribute(1, "DisableAssemblyScanning", true);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds the start time for every kind that reaches this point, then the fields for the
        /// current kind, then the maximum run time. AddFormItem uses four sequence numbers, so
        /// callers step by four (0, 4, 8 and so on up to 28), and the run time item starts at 32.
        /// OneTimeSchedule matches no kind branch, so it shows only the start time and the run
        /// time.
        /// </summary>
        private void BuildScheduleFormItems(RenderTreeBuilder builder)
        {
            AddFormItem(builder, 0, typeof(CommonSchedule), "StartDateTime", BuildStartDateTimeTemplate);

            if (Schedule is MinuteSchedule)
            {
                AddFormItem(builder, 4, typeof(MinuteSchedule), "IntervalInMinutes", BuildMinuteIntervalTemplate);
            }
            else if (Schedule is HourlySchedule)
            {
                // Each numeric field passes its current value, a setter that writes back to the
                // typed schedule, an upper bound taken from the schedule type, and an expression
                // used for binding and for the validation tooltip.
                AddFormItem(builder, 8, typeof(HourlySchedule), "IntervalInHours", templateBuilder =>
                    BuildNumericTemplate(templateBuilder, "hours", "Repeat", "Hours", HourlySchedule.MaximumInterval,
                        HourlySchedule.IntervalInHours,
                        value => { HourlySchedule.IntervalInHours = value; },
                        () => HourlySchedule.IntervalInHours));
            }
            else if (Schedule is DailySchedule)
            {
                AddFormItem(builder, 12, typeof(DailySchedule), "IntervalInDays", templateBuilder =>
                    BuildNumericTemplate(templateBuilder, "days", "Repeat", "Days", DailySchedule.MaximumInterval,
                        DailySchedule.IntervalInDays,
                        value => { DailySchedule.IntervalInDays = value; },
                        () => DailySchedule.IntervalInDays));

                // Daily adds a second item for the weekday flags, which are edited through toggle
                // buttons rather than a number.
                AddFormItem(builder, 16, typeof(DailySchedule), "DaysOfTheWeek", BuildDaysOfTheWeekTemplate);
            }
            else if (Schedule is WeeklySchedule)
            {
                AddFormItem(builder, 20, typeof(WeeklySchedule), "IntervalInWeeks", templateBuilder =>
                    BuildNumericTemplate(templateBuilder, "weeks", "Repeat", "Weeks", WeeklySchedule.MaximumInterval,
                        WeeklySchedule.IntervalInWeeks,
                        value => { WeeklySchedule.IntervalInWeeks = value; },
                        () => WeeklySchedule.IntervalInWeeks));
            }
            else if (Schedule is MonthlySchedule)
            {
                AddFormItem(builder, 24, typeof(MonthlySchedule), "IntervalInMonths", templateBuilder =>
                    BuildNumericTemplate(templateBuilder, "months", "Repeat", "Months", MonthlySchedule.MaximumInterval,
                        MonthlySchedule.IntervalInMonths,
                        value => { MonthlySchedule.IntervalInMonths = value; },
                        () => MonthlySchedule.IntervalInMonths));

                // The day of the month is limited by MaximumDayOfMonth on the monthly schedule and
                // by the Min of 1 set in BuildNumericTemplate.
                AddFormItem(builder, 28, typeof(MonthlySchedule), "DayOfMonth", templateBuilder =>
                    BuildNumericTemplate(templateBuilder, "dayOfMonth", "Repeat on", "Day of the month", MonthlySchedule.MaximumDayOfMonth,
                        MonthlySchedule.DayOfMonth,
                        value => { MonthlySchedule.DayOfMonth = value; },
                        () => MonthlySchedule.DayOfMonth));
            }

            // The same expression serves as both For and ValueExpression, which ties the editor
            // and its validation to MaximumRunTime.
            Expression<Func<TimeSpan?>> maximumRunTimeExpression = () => MaximumRunTime;

            builder.OpenComponent<TimeSpanFormItem>(32);
            builder.AddAttribute(33, "Id", "maximumRunTime");
            builder.AddAttribute(34, "Field", "MaximumRuntimeInMinutes");
            builder.AddAttribute(35, "For", maximumRunTimeExpression);
            builder.AddAttribute(36, "DisplayDays", false);
            builder.AddAttribute(37, "DisplaySeconds", false);
            builder.AddAttribute(38, "MinimumHours", 0);
            // With days and seconds hidden, hours limited to 0 to 16 and minutes to 0 to 59, these
            // bounds allow at most 16 hours 59 minutes.
            builder.AddAttribute(39, "MaximumHours", 16);
            builder.AddAttribute(40, "MinimumMinutes", 0);
            builder.AddAttribute(41, "MaximumMinutes", 59);
            builder.AddAttribute(42, "Infinite", Timeout.InfiniteTimeSpan);
            builder.AddAttribute(43, "Enabled", Editable);
            builder.AddAttribute(44, "Value", MaximumRunTime);
            // Writes through the MaximumRunTime setter, which converts the value to whole minutes
            // or null.
            builder.AddAttribute(45, "ValueChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => { MaximumRunTime = value; }));
            builder.AddAttribute(46, "ValueExpression", maximumRunTimeExpression);
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps a template in a Telerik FormItem bound to field on fieldType, using sequence
        /// numbers from sequence through sequence + 3.
        /// </summary>
        private static void AddFormItem(RenderTreeBuilder builder, int sequence, Type fieldType, string field, RenderFragment template)
        {
            builder.OpenComponent<FormItem>(sequence);
            builder.AddAttribute(sequence + 1, "FieldType", fieldType);
            builder.AddAttribute(sequence + 2, "Field", field);
            builder.AddAttribute(sequence + 3, "Template", template);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds a ValidationTooltip for the field expression, anchored to the input found by the
        /// CSS selector, using sequence numbers from sequence through sequence + 2.
        /// </summary>
        private static void AddValidationTooltip<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field, string targetSelector)
        {
            builder.OpenComponent<ValidationTooltip<TValue>>(sequence);
            builder.AddAttribute(sequence + 1, "For", field);
            builder.AddAttribute(sequence + 2, "TargetSelector", targetSelector);
            builder.CloseComponent();
        }

        /// <summary>
        /// Start time editor shared by every kind that has fields. MaximumValue comes from
        /// CommonSchedule.MaximumStartDateTime. ValueChanged writes the new time back, and
        /// OnValueChanged triggers revalidation.
        /// </summary>
        private void BuildStartDateTimeTemplate(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<label for=\"startDateTime\" class=\"k-label k-form-label\">Start time</label>");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "k-display-inline-flex");

            builder.OpenComponent<DateTimePicker>(3);
            builder.AddAttribute(4, "Id", "startDateTime");
            builder.AddAttribute(5, "MaximumValue", CommonSchedule.MaximumStartDateTime);
            builder.AddAttribute(6, "Enabled", Editable);
            builder.AddAttribute(7, "OnValueChanged", EventCallback.Factory.Create<object>(this, OnStartDateTimeChanged));
            builder.AddAttribute(8, "Value", CommonSchedule.StartDateTime);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => { CommonSchedule.StartDateTime = value; }));
            builder.CloseComponent();

            AddValidationTooltip(builder, 10, () => CommonSchedule.StartDateTime, "#startDateTime");

            builder.CloseElement();
        }

        /// <summary>
        /// Edits the minute schedule's interval as minutes and seconds in a single picker.
        /// MinutesChanged and SecondsChanged each write their part back, while ValueChanged only
        /// revalidates. Two tooltips share the #repeat target, so a message on either part appears
        /// at the same input.
        /// </summary>
        private void BuildMinuteIntervalTemplate(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<label for=\"repeat\" class=\"k-label k-form-label\">Repeat</label>");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "k-display-inline-flex");

            builder.OpenComponent<NumericTimeSpanPicker>(3);
            builder.AddAttribute(4, "Id", "repeat");
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<TimeSpan>(this, () => { EditContext.Validate(); }));
            builder.AddAttribute(6, "MinimumMinutes", MinuteSchedule.MinimumInterval);
            builder.AddAttribute(7, "MaximumMinutes", MinuteSchedule.MaximumInterval);
            builder.AddAttribute(8, "MinimumSeconds", MinuteSchedule.MinimumInterval);
            builder.AddAttribute(9, "MaximumSeconds", MinuteSchedule.MaximumInterval);
            builder.AddAttribute(10, "Enabled", Editable);
            builder.AddAttribute(11, "Minutes", MinuteSchedule.IntervalInMinutes);
            builder.AddAttribute(12, "MinutesChanged", EventCallback.Factory.Create<int>(this, value => { MinuteSchedule.IntervalInMinutes = value; }));
            builder.AddAttribute(13, "Seconds", MinuteSchedule.IntervalInSeconds);
            builder.AddAttribute(14, "SecondsChanged", EventCallback.Factory.Create<int>(this, value => { MinuteSchedule.IntervalInSeconds = value; }));
            builder.CloseComponent();

            AddValidationTooltip(builder, 15, () => MinuteSchedule.IntervalInMinutes, "#repeat");
            AddValidationTooltip(builder, 18, () => MinuteSchedule.IntervalInSeconds, "#repeat");

            builder.CloseElement();
        }

        /// <summary>
        /// Renders a label, an integer box limited to the range 1 to maximum, a unit label and a
        /// tooltip. For example, the hourly call passes id hours, so the box gets Id hours and the
        /// tooltip targets #hours. The same valueExpression drives both the binding and the
        /// tooltip, so both refer to one property.
        /// </summary>
        private void BuildNumericTemplate(RenderTreeBuilder builder, string id, string label, string unitLabel, int maximum, int value, Action<int> valueChanged, Expression<Func<int>> valueExpression)
        {
            builder.AddMarkupContent(0, $"<label for=\"{id}\" class=\"k-label k-form-label\">{label}</label>");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "k-display-inline-flex");

            builder.OpenComponent<TelerikNumericTextBox<int>>(3);
            builder.AddAttribute(4, "Id", id);
            builder.AddAttribute(5, "Min", 1);
            builder.AddAttribute(6, "Max", maximum);
            builder.AddAttribute(7, "Enabled", Editable);
            builder.AddAttribute(8, "Width", "100px");
            builder.AddAttribute(9, "Value", value);
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddAttribute(11, "ValueExpression", valueExpression);
            builder.CloseComponent();

            builder.AddMarkupContent(12, $"<label for=\"{id}\" class=\"k-label k-form-label window-form-inline-label\">{unitLabel}</label>");

            AddValidationTooltip(builder, 13, valueExpression, "#" + id);

            builder.CloseElement();
        }

        /// <summary>
        /// Adds one toggle button per day from Sunday to Saturday, each named in the user's culture
        /// through GetDayName. A C# foreach gives each iteration its own day variable, so every
        /// button's lambda toggles its own day.
        /// </summary>
        private void BuildDaysOfTheWeekTemplate(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<label for=\"daysOfTheWeek\" class=\"k-label k-form-label\">Repeat on</label>");

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "k-button-group k-button-group-stretched");
            builder.AddAttribute(3, "role", "group");
            builder.AddAttribute(4, "aria-multiselectable", "true");

            foreach (var day in Days)
            {
                builder.OpenComponent<TelerikToggleButton>(5);
                builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleDay(day)));
                builder.AddAttribute(7, "Selected", IsDaySelected(day));
                builder.AddAttribute(8, "Class", GetButtonClass(day));
                builder.AddAttribute(9, "Enabled", Editable);
                builder.AddAttribute(10, "ChildContent", (RenderFragment)(dayBuilder =>
                {
                    dayBuilder.AddContent(0, UserCultureInfo.DateTimeFormat.GetDayName(day));
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();

            // The tooltip watches DaysOfTheWeek, which ToggleDay revalidates after each change.
            AddValidationTooltip(builder, 11, () => DailySchedule.DaysOfTheWeek, "#daysOfTheWeek");
        }

        /// <summary>
        /// OK is a submit button wired to the base OnUpdate and is disabled when the schedule is
        /// not editable. Cancel has no Enabled setting, so it stays usable in read-only mode, and
        /// it routes through OnCancelButtonClickAsync.
        /// </summary>
        private void BuildFooterButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikButton>(0);
            builder.AddAttribute(1, "ThemeColor", "primary");
            builder.AddAttribute(2, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(3, "Enabled", Editable);
            builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnUpdate));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(okBuilder =>
            {
                okBuilder.AddContent(0, "OK");
            }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikButton>(6);
            builder.AddAttribute(7, "ButtonType", ButtonType.Button);
            builder.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelButtonClickAsync));
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(cancelBuilder =>
            {
                cancelBuilder.AddContent(0, "Cancel");
            }));
            builder.CloseComponent();
        }
    }
}
