/*
 * Shows one agent's active restore job in a grid and lets the user add a restore job or stop the
 * running one. Each refresh creates a new service client, asks asynchronously for the agent's
 * active restore job, and fills the grid with at most one row. The busy indicator stays on until
 * the reply or an error arrives. Agent must be set before the control loads, because every service
 * call reads its AgentGuid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Client.Common;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls;
using System.ComponentModel;
using ManagementServer.Views.Wizards.Restore;
using ManagementServer.ViewModel.AgentsAndGroups;

namespace ManagementServer.Views
{
    public partial class RestoreList : UserControl
    {
        public IAgentModel Agent { get; set; }

        public RestoreList()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(RestoreList_Loaded);

            // The add button's state is set once, at construction, from the signed-in user's
            // "CreateRestoreJobs" permission.
            this.btnAddRestoreJob.IsEnabled = ManagementServer.Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("CreateRestoreJobs");
        }

        public void RestoreList_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        private void RefreshData()
        {
            // In a design tool there is no server or agent, so no call is made.
            if (DesignerProperties.IsInDesignTool)
                return;
            this.busyIndicator.IsBusy = true;

            ObservableCollection<JobViewModel> jobs = new ObservableCollection<JobViewModel>();

            IManagementServiceClient client = new ManagementServiceClientFactory().Create();
            // The handler starts as null so the lambda can refer to itself and unsubscribe when it
            // first runs, which makes it fire once for this client.
            EventHandler<GetActiveRestoreJobCompletedEventArgs> getActiveRestoreJobCompleted = null;
            getActiveRestoreJobCompleted = (s, e) =>
            {
                client.GetActiveRestoreJobCompleted -= getActiveRestoreJobCompleted;
                // On error the grid keeps whatever items it already had.
                if (e.Error != null)
                {
                    this.busyIndicator.IsBusy = false;
                    Helpers.WcfExceptions.HandleWcfException(e.Error);
                    return;
                }
                ManagementService.RestoreJob job = e.Result;
                // A null result means no active restore job, so the grid gets an empty collection
                // and earlier rows are cleared.
                if (job != null)
                {
                    // The row name comes from the wizard's static name, not from the job. Only
                    // stopping can be allowed, and only with the "StopJobs" permission.
                    string jobName = RestoreWizard.ActiveRestoreJobName;
                    jobs.Add(
                        new JobViewModel()
                        {
                            JobId = job.JobId,
                            RunningJobId = job.JobId,
                            JobName = jobName,
                            CanStart = false,
                            CanStop = ManagementServer.Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("StopJobs"),
                            CanRemove = false,
                            CanDelete = false
                        });
                }
                this.gvRestoreJobs.ItemsSource = jobs;
                this.busyIndicator.IsBusy = false;

            };
            client.GetActiveRestoreJobCompleted += getActiveRestoreJobCompleted;
            client.GetActiveRestoreJobAsync(Agent.AgentGuid);
        }

        private void BtnAddRestoreJob_Click(object sender, RoutedEventArgs e)
        {
            RestoreWizard window = new RestoreWizard(new RestoreWizardViewModel(Agent));
            window.Agent = this.Agent;
            window.Closed += (s, e1) =>
            {
                // A cancelled or unset dialog result leaves the list as it is.
                if (e1.DialogResult != true)
                    return;
                RefreshData();
            };
            window.ShowDialog();
        }

        private void BtnStopRestoreJob_Click(object sender, RoutedEventArgs e)
        {
            this.busyIndicator.IsBusy = true;
            HyperlinkButton btn = sender as HyperlinkButton;
            // The link sits inside a grid row, so its DataContext is that row's JobViewModel.
            JobViewModel vm = btn.DataContext as JobViewModel;
            IManagementServiceClient client = new ManagementServiceClientFactory().Create();
            EventHandler<AsyncCompletedEventArgs> stopJobCompleted = null;
            stopJobCompleted = (s, e1) =>
            {
                client.StopJobCompleted -= stopJobCompleted;
                if (e1.Error != null)
                {
                    this.busyIndicator.IsBusy = false;
                    Helpers.WcfExceptions.HandleWcfException(e1.Error);
                    return;
                }
                RefreshData();
            };
            client.StopJobCompleted += stopJobCompleted;

            // RefreshData sets RunningJobId on every row it builds, and after a successful stop
            // the list is reloaded.
            client.StopJobAsync(Agent.AgentGuid, vm.RunningJobId.Value);
        }
    }
}
