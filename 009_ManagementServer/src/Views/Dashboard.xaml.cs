/*
 * Builds the dashboard page: it loads current status, alerts and recent job history from the
 * management service and shows them in three grids and two charts. RefreshData runs on page load
 * and on each refresh-timer tick. It first fetches the user to learn the alert range in days, then
 * waits for both the job-history and status calls before filling the controls on the dispatcher.
 * The pie chart's selected slice filters the job-history grid by status, and double-clicking a row
 * opens a log viewer chosen by client version. The job-history grid's page size, current page,
 * selected row and layout are kept in the signed-in user's settings so they survive navigation and
 * refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Controls;
using ManagementServer.Data.Enums;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.Reporting.ReportDataGenerator;
using ManagementServer.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using SilverlightContrib.Reactive;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Charting;
using Telerik.Windows.Controls.GridView;
using ManagementServer.Interfaces;
using ManagementServer.Views.LogViewer;
using Telerik.Windows.Data;

namespace ManagementServer.Views
{
    public partial class Dashboard : AuthenticatedAutoRefreshablePage
    {
        /// <summary>
        /// Wires the page to its data and the user's saved grid state; GridSettings must be set
        /// here, before OnNavigatedTo loads the layout from it.
        /// </summary>
        public Dashboard()
        {
            InitializeComponent();
            Title = ApplicationStrings.HomePageTitle;
            // Turns off the charts' built-in "no data" message, so an empty chart shows blank
            // rather than that message.
            ChartFailedJobs.DefaultView.ChartArea.IsNoDataMessageEnabled = false;
            ChartBackupJobs.DefaultView.ChartArea.IsNoDataMessageEnabled = false;
            Loaded += OnDashboardLoaded;
            RefreshTimerTick += OnDashboardRefreshTimerTick;
            // The grid's settings object is taken from the user's settings under the
            // "DashboardJobHistory" key, so layout, sort and SelectionId changes are written back
            // into the user's settings.
            GridJobHistory.GridSettings = AuthenticationService.User.Settings.GridSettings["DashboardJobHistory"];
            // Registered with handledEventsToo set to true, so a double-click still reaches
            // OnJobHistoryGridViewCellDoubleClick even if the grid has already marked the event
            // handled.
            GridJobHistory.AddHandler(GridViewCell.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(OnJobHistoryGridViewCellDoubleClick), true);
        }

        /// <summary>
        /// True only when the busy indicator exists and is idle; while RefreshData is loading, page
        /// changes made by RestoreJobHistoryGrid are treated as programmatic and not saved.
        /// </summary>
        private bool IsUserAction{get { return (BusyIndicator != null) && (!BusyIndicator.IsBusy);}}

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Restores the saved column layout each time the page is entered; OnNavigatedFrom
            // saves it back when leaving.
            GridJobHistory.LoadGridLayout();
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            GridJobHistory.SaveGridLayout();
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Returns one entry per known job status, keyed by its display string, with the share of
        /// jobHistories having that status as a percentage of totalCount. For example, 3 failed
        /// jobs out of 12 gives 3 / 12 * 100 = 25.
        /// </summary>
        private static List<KeyValuePair<string, decimal?>> GetJobStatusPercentage(IEnumerable<JobHistory> jobHistories, decimal totalCount)
        {
            var jobStatusPercentages = new List<KeyValuePair<string,decimal?>>();

            foreach (var jobStatus in JobStatusString.JobStatusStrings)
            {
                // Starts at zero so statuses stay at zero when there are no histories or
                // totalCount is 0.
                decimal? percentage = default(decimal);

                if ((totalCount > 0) && (jobHistories != null))
                {
                    percentage = jobHistories.Where(j => j.JobStatus == jobStatus.Key).Count() / totalCount * 100;
                }

                // Zero shares become null, so the pie chart gets no value for statuses with no
                // jobs.
                if (percentage == default(decimal))
                {
                    percentage = null;
                }

                // The key is the display string, the same text JobHistoryViewModel.Status holds;
                // OnChartAreaSelectionChanged relies on this to filter the grid by slice.
                var keyValuePair = new KeyValuePair<string, decimal?>(jobStatus.Value, percentage);
                jobStatusPercentages.Add(keyValuePair);
            }

            return jobStatusPercentages;
        }

        private void OnDashboardLoaded(object sender, RoutedEventArgs eventArgs)
        {
            RefreshData();
        }

        private void OnDashboardRefreshTimerTick(object sender, EventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Loads all dashboard data asynchronously in two stages and keeps the busy indicator on
        /// until the last stage finishes or fails. A new service client is created for each
        /// refresh.
        /// </summary>
        private void RefreshData()
        {
            BusyIndicator.IsBusy = true;

            var serviceClient = new ManagementServiceClientFactory().Create();

            // Used if GetUser returns no result; otherwise replaced by the user's AlertRangeDays
            // before the job-history window and chart ranges are computed.
            var alertRangeDays = 30;

            // Declared before assignment so the lambda can unsubscribe itself after the single
            // reply it needs.
            EventHandler<GetUserCompletedEventArgs> getUserCompleted = null;
            getUserCompleted = (s, e) =>
            {
                serviceClient.GetUserCompleted -= getUserCompleted;

                if (e.Error != null)
                {
                    BusyIndicator.IsBusy = false; //Not using try/finally because this handler is asynchronous and the busy indicator should only reset after the whole async process is complete
                    WcfExceptions.HandleWcfException(e.Error);
                    return;
                }

                if(e.Result != null)
                {
                    alertRangeDays = e.Result.AlertRangeDays;
                }

                // Each stream takes only the first completion event, so ForkJoin below gets
                // exactly one result from each call and the event handlers are removed afterwards.
                IObservable<IEvent<GetJobHistoriesCompletedEventArgs>> jobHistories =
                    Observable.Take(Observable.FromEvent<GetJobHistoriesCompletedEventArgs>
                                                (handler => serviceClient.GetJobHistoriesCompleted += handler,
                                                 handler => serviceClient.GetJobHistoriesCompleted -= handler), 1).ObserveOnDispatcher();

                IObservable<IEvent<GetCurrentStatusAndAlertsForUserCompletedEventArgs>> currentStatusAndAlerts =
                    Observable.Take(Observable.FromEvent<GetCurrentStatusAndAlertsForUserCompletedEventArgs>
                                                (handler => serviceClient.GetCurrentStatusAndAlertsForUserCompleted += handler,
                                                 handler => serviceClient.GetCurrentStatusAndAlertsForUserCompleted -= handler), 1).ObserveOnDispatcher();

                // ForkJoin fires once, after both calls have completed, with their event args
                // paired as Item1 (job histories) and Item2 (status and alerts).
                Observable.ForkJoin(jobHistories, currentStatusAndAlerts, (a, b) => Tuple.Create(a.EventArgs, b.EventArgs))
                        .ObserveOnDispatcher()
                        .Subscribe(results =>
                        {
                            try
                            {
                                // If either call reported an error, HandleErrors deals with it and
                                // the controls keep their previous data.
                                if (WcfExceptions.HandleErrors(results.Item1.Error, results.Item2.Error))
                                {
                                    BusyIndicator.IsBusy = false;
                                    return;
                                }

                                var jobHistory = results.Item1.Result.ToList();

                                // A missing status result is replaced by an empty StatusObject
                                // carrying the alert range, so the status and alert grids can
                                // still be built.
                                var statusObject = results.Item2.Result ?? new StatusObject() { TimePeriodForAlertsDays = alertRangeDays };
                                var statusAndAlertsViewModel = new StatusAndAlertsViewModel();

                                var currentStatuses = statusAndAlertsViewModel.GetCurrentStatusViewModel(statusObject);
                                GridCurrentStatus.ItemsSource = currentStatuses;

                                var alerts = statusAndAlertsViewModel.GetAlertsViewModel(statusObject);
                                GridAlerts.ItemsSource = alerts;

                                // Projects service records into grid rows; Status holds the
                                // display string looked up by status code, which the charts and
                                // filters compare against.
                                var jobHistorySource = jobHistory.Select(j => new JobHistoryViewModel
                                {
                                    JobId = j.JobId,
                                    AgentId = j.AgentId,
                                    AgentGroupName = j.AgentGroupName,
                                    AgentFriendlyName = j.AgentFriendlyName,
                                    StartDateTime = j.StartDateTime,
                                    EndDateTime = j.EndDateTime,
                                    Status = JobStatusString.JobStatusStrings[j.JobStatus],
                                    Type = JobStatus.GetJobType(j.JobType),
                                    CanViewLog = j.HasLog,
                                    BackupClientVersionNumber =j.BackupClientVersionNumber
                                }).ToList();

                                GridJobHistory.ItemsSource = jobHistorySource;
                                // Must run after ItemsSource is set, because it pages and selects
                                // within the newly bound list.
                                RestoreJobHistoryGrid();

                                ChartFailedJobs.DefaultView.ChartTitle.Content = "Failed backup jobs in the past " + alertRangeDays + " days";
                                // Bar series for failed jobs: Value (count) maps to Y and Key (the
                                // day as an OLE Automation date) maps to X, matching the
                                // dictionary built below.
                                var failedChartSeriesMapping = new SeriesMapping
                                    {
                                        SeriesDefinition = new BarSeriesDefinition
                                        {
                                            Appearance =
                                            {
                                                PointMark =
                                                {
                                                    Stroke = new SolidColorBrush(Colors.White),
                                                    StrokeThickness = 1,
                                                    Fill = new SolidColorBrush(Colors.Transparent),
                                                    Shape = MarkerShape.Circle
                                                }
                                            },
                                            ShowItemLabels = false
                                        },
                                        LegendLabel = "Failed Jobs",
                                        ItemMappings =
                                        {
                                            new ItemMapping
                                            {
                                                FieldName = "Value",
                                                DataPointMember = DataPointMember.YValue
                                            },
                                            new ItemMapping
                                            {
                                                FieldName = "Key",
                                                DataPointMember = DataPointMember.XValue
                                            },
                                        },
                                    };
                                ChartFailedJobs.DefaultSeriesDefinition = new BarSeriesDefinition();
                                ChartFailedJobs.SeriesMappings.Clear();
                                ChartFailedJobs.SeriesMappings.Add(failedChartSeriesMapping);

                                // The X axis is a fixed date range from alertRangeDays ago to now,
                                // stepped by one day with a label on every fourth step, so days
                                // without failures still take up space.
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.AutoRange = false;
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.IsDateTime = true;
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.MinValue = DateTime.Now.AddDays(-alertRangeDays).ToOADate();
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.MaxValue = DateTime.Now.ToOADate();
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.Step = 1.0;
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.LabelStep = 4;
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.LayoutMode = AxisLayoutMode.Inside;
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.DefaultLabelFormat = "d";
                                ChartFailedJobs.DefaultView.ChartArea.AxisX.LabelRotationAngle = 45;

                                // Failed jobs are grouped by local calendar day of their start
                                // time, so each key is unique and the Add below cannot see a
                                // duplicate. For example, two failures on the same local day
                                // produce one entry with value 2.
                                var failedJobDictionary = new Dictionary<double, int>();
                                var failedJobsGroupedByDate = jobHistorySource
                                                                    .Where(j => j.Status == JobStatusString.JobStatusStrings[(byte)JobStatusEnum.Failed])
                                                                    .GroupBy(j => j.StartDateTime.ToLocalTime().Date)
                                                                    .Select(g => g).ToList();
                                foreach (var jobs in failedJobsGroupedByDate)
                                {

                                    failedJobDictionary.Add(jobs.Key.ToOADate(), jobs.Count());
                                }

                                ChartFailedJobs.ItemsSource = failedJobDictionary;

                                // The pie series maps each status's percentage to the slice size
                                // and its display string to the legend label; CreateItemStyle then
                                // colours slices by that label.
                                ChartBackupJobs.DefaultView.ChartTitle.Content = "Backup job statuses in the past " + alertRangeDays + " days";
                                ChartBackupJobs.SeriesMappings.Clear();

                                var pieChartSeriesMapping = new SeriesMapping
                                {
                                    LegendLabel = "Backup Jobs",
                                    SeriesDefinition = new PieSeriesDefinition
                                    {
                                        LegendDisplayMode = LegendDisplayMode.DataPointLabel,
                                        ShowItemLabels = true,
                                        ItemLabelFormat = "#LEGENDLABEL",
                                        ShowItemToolTips = true,
                                        ItemToolTipFormat = "#LEGENDLABEL- #%{p}",
                                        InteractivitySettings =
                                        {
                                            HoverScope = InteractivityScope.Item,
                                            SelectionMode = ChartSelectionMode.Single,
                                            SelectionScope = InteractivityScope.Item
                                        },
                                    }
                                };

                                ChartBackupJobs.CreateItemStyleDelegate = CreateItemStyle;
                                pieChartSeriesMapping.ItemMappings.Add(new ItemMapping("Value", DataPointMember.YValue));
                                pieChartSeriesMapping.ItemMappings.Add(new ItemMapping("Key", DataPointMember.LegendLabel));
                                ChartBackupJobs.SeriesMappings.Add(pieChartSeriesMapping);

                                // The total is the full job-history count, so the shares are of
                                // all jobs returned for the alert range.
                                var percentageList = GetJobStatusPercentage(jobHistory, jobHistory.Count());
                                ChartBackupJobs.ItemsSource = percentageList;

                            }
                            catch (Exception ex)
                            {
                                // Any failure while filling the controls is shown in an error
                                // window, and finally clears the busy indicator either way.
                                ErrorWindow.CreateNew(ex.ToString());
                            }
                            finally
                            {
                                BusyIndicator.IsBusy = false;
                            }
                        });
                // Both requests are sent only after the ForkJoin subscription exists, so neither
                // completion event can be missed.
                serviceClient.GetCurrentStatusAndAlertsForUserAsync(AuthenticationService.User.Name);
                // The job-history window uses the same alert range as the chart axes, converted to
                // UTC for the service.
                serviceClient.GetJobHistoriesAsync(DateTime.Now.AddDays(-alertRangeDays).ToUniversalTime(), DateTime.Now.ToUniversalTime());
                GC.Collect();
            };

            // Subscribed before the call is issued so the completion is not missed; the rest of
            // the refresh runs inside this handler.
            serviceClient.GetUserCompleted += getUserCompleted;
            serviceClient.GetUserAsync(AuthenticationService.User.Name);
        }

        /// <summary>
        /// Reapplies the user's saved page size, page number and selected row after the grid is
        /// rebound by a refresh.
        /// </summary>
        private void RestoreJobHistoryGrid()
        {
            // Restore last settings
            CboNumberOfItems.SelectedIndex = AuthenticationService.User.Settings.DashboardJobHistoryItemsPerPageIndex;

            // Move to where it left off
            // Does not use DpJobHistory.Pager.MoveToPage since that really only sets bounds to validate against
            DpJobHistory.MoveToPage(AuthenticationService.User.Settings.DashboardJobHistorySelectedPageNumber);

            // Setup to find the last selected item
            FindLastSelectedJobHistory();
        }

        /// <summary>
        /// Uses the grid's saved SelectionId (a JobId) to select the same row again. When the grid
        /// is unsorted it first works out that row's page, e.g. index 19 with page size 8 gives
        /// page 19 / 8 = 2 (zero-based).
        /// </summary>
        private void FindLastSelectedJobHistory()
        {
            if (GridJobHistory.SelectionId.HasValue)
            {
                var jobHistoryList = GridJobHistory.ItemsSource as List<JobHistoryViewModel>;
                if (jobHistoryList == null)
                {
                    // If we're not bound to a List<JobHistoryViewModel>, we have no way to get the underlying collection
                    return;
                }

                var jobHistorySelected = jobHistoryList.FirstOrDefault(j => j.JobId == GridJobHistory.SelectionId.Value);
                if (jobHistorySelected != null)
                {
                    // With sorting applied, the row's index in the source list does not match its
                    // place in the grid, so only scrolling and selection are done.
                    if (GridJobHistory.GridSettings.SortSettings.Count == 0)
                    {
                        // If the grid is not sorted, we can figure out what page to load
                        var index = jobHistoryList.IndexOf(jobHistorySelected);
                        var pageIndex = index / DpJobHistory.PageSize;
                        DpJobHistory.MoveToPage(pageIndex);
                    }

                    GridJobHistory.ScrollIntoView(jobHistorySelected);
                    GridJobHistory.SelectedItem = jobHistorySelected;
                }
            }
        }

        /// <summary>
        /// Style delegate for pie slices: builds a style on top of the chart's base style whose
        /// fill colour depends on the slice's status label. Completed is green, failed red, stopped
        /// gray, started blue and warning yellow.
        /// </summary>
        private Style CreateItemStyle(Control control, Style baseStyle, DataPoint dataPoint, DataSeries dataSeries)
        {
            if (dataPoint == null)
            {
                // Calls that carry no data point get the base style unchanged.
                return baseStyle;
            }
            var pointStyle = new Style(baseStyle.TargetType) { BasedOn = baseStyle };

            Brush colour = null;
            if(dataPoint.LegendLabel == ApplicationStrings.JobStatusCompleted)
            {
                colour = new SolidColorBrush(Colors.Green);
            } 
            else if (dataPoint.LegendLabel == ApplicationStrings.JobStatusFailed)
            {
                colour = new SolidColorBrush(Colors.Red);
            }
            else if (dataPoint.LegendLabel == ApplicationStrings.JobStatusStopped)
            {
                colour = new SolidColorBrush(Colors.Gray);
            }
            else if (dataPoint.LegendLabel == ApplicationStrings.JobStatusStarted)
            {
                colour = new SolidColorBrush(Colors.Blue);
            }
            else if(dataPoint.LegendLabel == ApplicationStrings.JobStatusWarning)
            {
                colour = new SolidColorBrush(Colors.Yellow);
            }
            // A label matching none of the known statuses leaves the brush null in this setter.
            pointStyle.Setters.Add(new Setter(Shape.FillProperty, colour));

            return pointStyle;
        }

        /// <summary>
        /// Opens a job's log on double-click, but only for job rows flagged as having a log. The
        /// BackupClientVersionNumber string must parse as a Version; clients at 15.0 or above get
        /// the newer LogWindow, older ones get LogDetails.
        /// </summary>
        void OnJobHistoryGridViewCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            var cell = (GridViewCell)args.Source;
            var jobHistory = cell.ParentRow.Item as JobHistoryViewModel;
            if (jobHistory != null && jobHistory.CanViewLog)
            {
                var backupClientVersion = new Version(jobHistory.BackupClientVersionNumber);
                if(backupClientVersion >= new Version(15,0))
                {
                    var logWindowViewModel = new LogWindowViewModel();
                    var logWindow = new LogWindow
                        {
                            JobId = jobHistory.JobId,
                            AgentId = jobHistory.AgentId,
                            LogWindowViewModel = logWindowViewModel
                        };
                    logWindow.Show();
                }
                else
                {
                    var logDetails = new LogDetails
                    {
                        AgentId = jobHistory.AgentId,
                        JobId = jobHistory.JobId,
                        BackupClientVersionNumber = new Version(backupClientVersion.ToString())
                    };
                    logDetails.Show();

                }
            }
        }

        /// <summary>
        /// Page sizes come in steps of 8: index 0 gives 8 rows, index 2 gives 24. The index is
        /// saved to the user's settings, and RestoreJobHistoryGrid reapplies it.
        /// </summary>
        private void OnNumberOfItemsDropDownListSelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The null checks cover selection events raised during InitializeComponent, before
            // both named controls are assigned.
            if (DpJobHistory != null && CboNumberOfItems != null)
            {
                DpJobHistory.PageSize = (CboNumberOfItems.SelectedIndex + 1) * 8;
                AuthenticationService.User.Settings.DashboardJobHistoryItemsPerPageIndex = CboNumberOfItems.SelectedIndex;
            }
        }

        /// <summary>
        /// Only page changes the user makes while the page is idle are saved; they also drop the
        /// remembered selected row, so the next refresh does not page back to it.
        /// </summary>
        private void OnJobHistoryPageIndexChanged(object sender, PageIndexChangedEventArgs e)
        {
            if (IsUserAction)
            {
                GridJobHistory.SelectionId = null;
                AuthenticationService.User.Settings.DashboardJobHistorySelectedPageNumber = e.NewPageIndex;
            }
        }
        /// <summary>
        /// Links the pie chart to the job-history grid. Selecting a slice adds a Status equals
        /// filter for that slice's display string. Any event that removes a selected slice,
        /// including switching from one slice to another, instead resets the filter to "Status is
        /// not empty" and clears the chart selection.
        /// </summary>
        private void OnChartAreaSelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            var dataPoint = e.AddedItems.Count > 0
                                ? e.AddedItems[0]
                                : RemovedItem(e);
            if (dataPoint != null)
            {
                var isCleared = e.RemovedItems.Count > 0;
                // The data item is the KeyValuePair built by GetJobStatusPercentage; anything else
                // yields null and no filter is added.
                var statusObject = dataPoint.DataItem as KeyValuePair<string, decimal?>?;
                
                if (isCleared)
                {
                    GridJobHistory.FilterDescriptors.Clear();
                    var descriptor = new FilterDescriptor("Status", FilterOperator.IsNotEmpty, string.Empty);
                    GridJobHistory.FilterDescriptors.Add(descriptor);
                    ChartBackupJobs.DefaultView.ChartArea.ClearSelection();
                    return;
                }

                if (!statusObject.HasValue)
                {
                    return;
                }
                var newDescriptor = new FilterDescriptor("Status", FilterOperator.IsEqualTo, statusObject.Value.Key);
                GridJobHistory.FilterDescriptors.Add(newDescriptor);
            }
        }

        /// <summary>
        /// Returns the first removed data point, or null when nothing was removed, so a selection
        /// event with no items changes nothing.
        /// </summary>
        private DataPoint RemovedItem(ChartSelectionChangedEventArgs e)
        {
            DataPoint removedItem = null;
            if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                removedItem = e.RemovedItems[0];
            }
            return removedItem;
        }
    }
}
