/*
 * A wizard page that lets the user pick one hypervisor host from a grid, for the source or the
 * destination role set by the caller, and checks that choice before the wizard moves on. The main
 * constructor subscribes to FirstLoaded, which binds the view model as DataContext and, in
 * view/edit mode, narrows the list to the stored host and marks the page read-only. Validate
 * copies the chosen host into the view model's SourceHypervisor or DestinationHypervisor slot,
 * applies the role and replication rules, and reports through OnValidateCompleted. Row radio
 * buttons drive the grid selection, and each row's manage button opens a modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.ViewModel.Virtualization;
using Telerik.Windows.Controls;

namespace ManagementServer.Views.Wizards.Virtualization
{
    public partial class Hypervisors : WizardPage
    {
        /// <summary>
        /// Set only by ReFilterHypervisors, so Validate can fall back to the view model's
        /// SelectedHyperVisor when the grid has no selected item.
        /// </summary>
        private bool isReadOnly;

        public Hypervisors(Guid agentId, HypervisorsViewModel view)
        {
            HypervisorHostsViewModel = view;
            AgentId = agentId;
            InitializeComponent();
            Title = ManagementServer.Assets.Resources.ApplicationStrings.HypervisorHostsTitle;
            // The host list is not bound here; loading waits until baseControl raises FirstLoaded.
            baseControl.FirstLoaded += HypervisorMachineHost_FirstLoaded;
        }

        public Hypervisors()
        {
            InitializeComponent();
        }

        public HypervisorsViewModel HypervisorHostsViewModel { get; set; }

        /// <summary>
        /// When both role flags are true, Validate stores the selection in both view model slots,
        /// while UpdateHeader and the first error branch favour the source role.
        /// </summary>
        public bool SourceHypervisor { get; set; }

        public bool DestinationHypervisor { get; set; }

        /// <summary>
        /// Chooses replication or backup wording and turns on the cross-type and same-host checks
        /// in Validate.
        /// </summary>
        public bool IsReplicationEnabled { get; set; }

        public bool CanEdit { get; set; }

        private Guid AgentId { get; set; }

        /// <summary>
        /// If neither role flag is set, Header is left unchanged.
        /// </summary>
        public void UpdateHeader(bool isReplication)
        {
            if (SourceHypervisor)
            {
                Header = isReplication ? ManagementServer.Assets.Resources.ApplicationStrings.SourceVirtualMachineForReplicationTitle : ManagementServer.Assets.Resources.ApplicationStrings.SourceVirtualMachineForBackupTitle;
            }
            else if (DestinationHypervisor)
            { 
                Header = ManagementServer.Assets.Resources.ApplicationStrings.TargetReplicationTitle;
            }
        }

        /// <summary>
        /// On a destination-only page in create mode, both the view model selection and its
        /// IsSelected flag are cleared. Otherwise, if the view model has no selection and no
        /// destination yet, any leftover grid selection is cleared and its first item unticked.
        /// </summary>
        public void ResetSelectedHyperVisor()
        { 
            if (HypervisorHostsViewModel.WizardAction == WizardAction.Create && !SourceHypervisor && DestinationHypervisor && HypervisorHostsViewModel.SelectedHyperVisor != null)
            {
                HypervisorHostsViewModel.SelectedHyperVisor.IsSelected = false;
                HypervisorHostsViewModel.SelectedHyperVisor = null;
            }
            else if (HypervisorHostsViewModel.SelectedHyperVisor == null && DestinationHypervisor && gvHyperVisorHosts.SelectedItems != null && HypervisorHostsViewModel.DestinationHypervisor == null && gvHyperVisorHosts.SelectedItems.Count > 0)
            {
                ((HyperVisor)gvHyperVisorHosts.SelectedItems[0]).IsSelected = false;
                gvHyperVisorHosts.SelectedItems.Clear();
            }
        }

        /// <summary>
        /// An unknown id leaves the list untouched. The match is held in a local before Clear, so
        /// it survives being re-added as the only item. SingleOrDefault throws if two hosts share
        /// the id.
        /// </summary>
        public void ReFilterHypervisors(Guid hypervisorId)
        {
            var hypervisor = HypervisorHostsViewModel.Hypervisors.SingleOrDefault(x => x.HypervisorId == hypervisorId);
            if (hypervisor != null)
            {
                HypervisorHostsViewModel.Hypervisors.Clear();
                hypervisor.IsSelected = true;
                HypervisorHostsViewModel.Hypervisors.Add(hypervisor);
                LoadHypervisorHosts();
                HypervisorHostsViewModel.SelectedHyperVisor = hypervisor;
                isReadOnly = true;
            }
        }

        public void LoadHypervisorHosts()
        {
            // A null collection is replaced with an empty one, so the grid binds to an empty list.
            if (HypervisorHostsViewModel.Hypervisors == null)
            {
                HypervisorHostsViewModel.Hypervisors = new ObservableCollection<HyperVisor>();
            }

            DataContext = HypervisorHostsViewModel;

            gvHyperVisorHosts.Focus();
            // A new keyboard command provider is created on every call, including the second call
            // made through ReFilterHypervisors.
            gvHyperVisorHosts.KeyboardCommandProvider = new Helpers.CustomKeyboardCommandProvider(gvHyperVisorHosts);
        }

        protected override void Validate(object sender, DoWorkEventArgs e)
        {
            // The grid is read inside a dispatcher callback, so the result is reported later
            // through OnValidateCompleted rather than on return.
            Dispatcher.BeginInvoke(() =>
                {
                    bool isValid = true;
                    List<string> errors = new List<string>();
                    string error = string.Empty;
                    HyperVisor selectectedHyperVisor = null;

                    // A grid selection takes priority, and the read-only fallback applies only
                    // when nothing is selected in the grid.
                    if (gvHyperVisorHosts.SelectedItem != null)
                    {
                        selectectedHyperVisor = gvHyperVisorHosts.SelectedItem as HyperVisor;
                    }
                    else if (isReadOnly)
                    {
                        selectectedHyperVisor = HypervisorHostsViewModel.SelectedHyperVisor;
                    }

                    // The slot is written before any check, so a null or unticked choice still
                    // overwrites the earlier view model value.
                    if (SourceHypervisor)
                    {
                        HypervisorHostsViewModel.SourceHypervisor = selectectedHyperVisor;
                    }

                    if (DestinationHypervisor)
                    {
                        HypervisorHostsViewModel.DestinationHypervisor = selectectedHyperVisor;
                    }

                    // The branches form an else-if chain, so only the first failing rule is
                    // reported and errors holds at most one message. A row counts only when
                    // IsSelected is true as well as being selected in the grid.
                    if (SourceHypervisor && (selectectedHyperVisor == null || !selectectedHyperVisor.IsSelected))
                    {
                        error = IsReplicationEnabled ? ManagementServer.Assets.Resources.ApplicationStrings.SelectSourceVirtualMachineForReplication : ManagementServer.Assets.Resources.ApplicationStrings.SelectSourceVirtualMachineForBackup;
                       isValid = false; 
                    }
                    else if (DestinationHypervisor && (selectectedHyperVisor == null || !selectectedHyperVisor.IsSelected))
                    {
                        error = IsReplicationEnabled ? ManagementServer.Assets.Resources.ApplicationStrings.SelectDestinationVirtualMachineValidationForReplication : ManagementServer.Assets.Resources.ApplicationStrings.SelectDestinationVirtualMachineForBackup;
                        isValid = false;
                    }
                    else if (HypervisorHostsViewModel.SourceHypervisor != null && IsReplicationEnabled && HypervisorHostsViewModel.DestinationHypervisor != null && HypervisorHostsViewModel.SourceHypervisor.IsHyperV && !HypervisorHostsViewModel.DestinationHypervisor.IsHyperV)
                    {
                        error = ManagementServer.Assets.Resources.ApplicationStrings.ReplicationDestinationHyperVType;
                        isValid = false;
                    }
                    else if (HypervisorHostsViewModel.SourceHypervisor != null && IsReplicationEnabled && HypervisorHostsViewModel.DestinationHypervisor != null && !HypervisorHostsViewModel.SourceHypervisor.IsHyperV && HypervisorHostsViewModel.DestinationHypervisor.IsHyperV)
                    {
                        error = ManagementServer.Assets.Resources.ApplicationStrings.ReplicationDestinationVMwareType;
                        isValid = false;
                    }
                    else if (HypervisorHostsViewModel.SourceHypervisor != null && IsReplicationEnabled && HypervisorHostsViewModel.DestinationHypervisor != null && HypervisorHostsViewModel.SourceHypervisor.IsHyperV && HypervisorHostsViewModel.DestinationHypervisor.IsHyperV && HypervisorHostsViewModel.SourceHypervisor.HypervisorId == HypervisorHostsViewModel.DestinationHypervisor.HypervisorId)
                    {
                        error = ManagementServer.Assets.Resources.ApplicationStrings.ReplicationDestinationHypeVHost;
                        isValid = false;
                    }
                    else if (HypervisorHostsViewModel.SourceHypervisor != null && !IsReplicationEnabled && HypervisorHostsViewModel.SourceHypervisor.IsHyperV && !HypervisorHostsViewModel.SourceHypervisor.IsLocal)
                    {
                        error = ManagementServer.Assets.Resources.ApplicationStrings.SFRBCheckHyperVHostHypervisorIsLocalToBackupClientAgentService;
                        isValid = false;
                    }

                    if (!isValid)
                    {
                        errors.Add(error);
                        gvHyperVisorHosts.Focus();
                    }

                    // e.Argument is passed back so the wizard can tie this result to the
                    // validation request that started it.
                    var result = new WizardPageValidationResult
                                     {
                                        IsValid = isValid, 
                                        ErrorMessages = errors, 
                                        EventArgs = e.Argument
                                     };

                    var wizardPageValidationResult = new RunWorkerCompletedEventArgs(
                    result, null, false);

                    OnValidateCompleted(sender, wizardPageValidationResult);
                });
        }

        /// <summary>
        /// Runs on the first load only. In ViewOrEdit mode the list is locked to the stored
        /// HypervisorId, which also sets isReadOnly.
        /// </summary>
        private void HypervisorMachineHost_FirstLoaded(object sender, EventArgs e)
        {
            LoadHypervisorHosts();
            if (HypervisorHostsViewModel.WizardAction == WizardAction.ViewOrEdit)
            {
                ReFilterHypervisors(HypervisorHostsViewModel.HypervisorId);
            }
        }

        /// <summary>
        /// The button's DataContext is its row's host, and both it and the agent id go into the
        /// dialog's view model. ShowDialog blocks until the dialog closes.
        /// </summary>
        private void BtnManageHyperVisor_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            if (button == null || button.DataContext == null)
            {
                return;
            }

            var hypervisor = button.DataContext as HyperVisor;
            var hyperVisorHostsViewModel = new ManageHypervisorHostViewModel(AgentId, new Client.Common.ManagementServiceClientFactory(), hypervisor, false) { HyperVisor = hypervisor };
            var manageHypervisor = new ManageHypervisorHost(hyperVisorHostsViewModel, this);
            manageHypervisor.ShowDialog();
        }

        /// <summary>
        /// Ticking a row's radio button makes that row the grid's SelectedItem, which Validate
        /// reads first.
        /// </summary>
        private void HyperVisorRowSelectionChecked(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;

            if (radioButton != null)
            {
                gvHyperVisorHosts.SelectedItem = radioButton.DataContext;
            }
        }
    }
}
