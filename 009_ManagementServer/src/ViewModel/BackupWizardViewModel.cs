/*
 * Runs a multi-page backup wizard. It shows one page at a time from a list of page controls and
 * builds or edits a backup policy or virtual machine backup job from what the user enters.
 * LoadedCommand creates the pages and sends every page's ValidateCompleted event to one handler,
 * then loads an existing policy from the management service when PolicyId is set. Next only starts
 * the current page's asynchronous validation; ValidateCompleted then moves Index forward,
 * sometimes skipping pages, and ShowWizardStep redraws. On the schedule page it saves instead,
 * through a create or update call. Previous moves Index back with matching skips, and the name
 * page's radio buttons swap the page list between a six-page policy sequence and an eight-page
 * virtual machine sequence, so pages and Index are the shared state every step relies on.
 */
namespace ManagementServer.ViewModel
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;
  using GalaSoft.MvvmLight.Command;
  using ManagementServer.Assets.Resources;
  using ManagementServer.Client.Common;
  using ManagementServer.Client.Common.Helpers;
  using ManagementServer.Controls;
  using ManagementServer.Helpers;
  using ManagementServer.ManagementService;
  using ManagementServer.ViewModel.AgentsAndGroups;
  using ManagementServer.ViewModel.Virtualization;
  using ManagementServer.Views;
  using ManagementServer.Views.Wizards;
  using ManagementServer.Views.Wizards.Backup;
  using ManagementServer.Views.Wizards.Virtualization;
  using ManagementServer.Views.Wizards.Virtualization.Settings;
  using SilverlightContrib.Collections;
  using Telerik.Windows;
  using Telerik.Windows.Controls;
  using Telerik.Windows.Controls.DataForm;
  using Telerik.Windows.Controls.Navigation;
  using Assets = ManagementServer.Assets.Resources;

  /// <summary>
  /// The view model controlling the backup wizard.
  /// </summary>
  public class BackupWizardViewModel : WizardViewModel, INotifyPropertyChanged
  {
    #region fields
    /// <summary>
    /// The pages.
    /// </summary>
    private List<UIElement> pages;

    /// <summary>
    /// The backup source page.
    /// </summary>
    private BackupSource backupSourcePage;

    /// <summary>
    /// The backup source advanced page.
    /// </summary>
    private BackupSourceAdvanced backupSourceAdvancedPage;

    /// <summary>
    /// The is replication enabled.
    /// </summary>
    private bool isReplicationEnabled;

    /// <summary>
    /// The is settings page.
    /// </summary>
    private bool isSettingsPage;

    /// <summary>
    /// The is job settings loaded.
    /// </summary>
    private bool isJobSettingsLoaded;

    /// <summary>
    /// The is job destination VMware settings loaded.
    /// </summary>
    private bool isJobDestinationVMwareSettingsLoaded;

    /// <summary>
    /// The single file restorable backup settings view model.
    /// </summary>
    private SingleFileRestorableBackupSettingsViewModel singleFileRestorableBackupSettingsViewModel;

    /// <summary>
    /// The loaded command.
    /// </summary>
    private RelayCommand loadedCommand;

    /// <summary>
    /// The previous button click command.
    /// </summary>
    private RelayCommand previousButtonClickCommand;

    /// <summary>
    /// The next button click command.
    /// </summary>
    private RelayCommand<string> nextButtonClickCommand;

    /// <summary>
    /// The title.
    /// </summary>
    private string title;

    /// <summary>
    /// The is busy.
    /// </summary>
    private bool isBusy;

    /// <summary>
    /// The agent group view model.
    /// </summary>
    private IAgentGroupViewModel agentGroupViewModel;

    /// <summary>
    /// The job id.
    /// </summary>
    private long jobId;

    /// <summary>
    /// The policy id.
    /// </summary>
    private long? policyId;

    /// <summary>
    /// The job type.
    /// </summary>
    private JobType jobType;

    /// <summary>
    /// The busy content.
    /// </summary>
    private string busyContent;

    /// <summary>
    /// The instructions text.
    /// </summary>
    private string instructionsText;

    /// <summary>
    /// The next button content.
    /// </summary>
    private string nextButtonContent;

    /// <summary>
    /// The previous button content.
    /// </summary>
    private string previousButtonContent;

    /// <summary>
    /// The next button drop down indicator visibility.
    /// </summary>
    private Visibility nextButtonDropDownIndicatorVisibility;

    /// <summary>
    /// The next button tool tip visibility.
    /// </summary>
    private Visibility nextButtonToolTipVisibility;

    /// <summary>
    /// The dialog service.
    /// </summary>
    private IDialogService dialogService;

    /// <summary>
    /// The is next button enabled.
    /// </summary>
    private bool isNextButtonEnabled;

    /// <summary>
    /// The header text.
    /// </summary>
    private string headerText;

    /// <summary>
    /// The main content.
    /// </summary>
    private WizardPage mainContent;

    /// <summary>
    /// The agent id.
    /// </summary>
    private Guid agentId;

    /// <summary>
    /// The backup policy schedule.
    /// </summary>
    private BackupPolicySchedule backupPolicySchedule;

    /// <summary>
    /// The backup name page.
    /// </summary>
    private BackupName backupNamePage;

    /// <summary>
    /// The is virtual machine backup job read only.
    /// </summary>
    private bool isVirtualMachineBackupJobReadOnly;

    /// <summary>
    /// The virtual machine replication backup job.
    /// </summary>
    private VirtualMachineReplicationBackupJob virtualMachineReplicationBackupJob;

    /// <summary>
    /// The virtual machine file level backup job.
    /// </summary>
    private VirtualMachineFileLevelBackupJob virtualMachineFileLevelBackupJob;

    /// <summary>
    /// The wizard action.
    /// </summary>
    private WizardAction wizardAction;

    /// <summary>
    /// The backup destination page.
    /// </summary>
    private BackupDestination backupDestinationPage;

    /// <summary>
    /// The backup settings page.
    /// </summary>
    private BackupSettings backupSettingsPage;

    /// <summary>
    /// The backup schedule page.
    /// </summary>
    private BackupSchedule backupSchedulePage;

    /// <summary>
    /// The backup source hypervisors page.
    /// </summary>
    private Hypervisors backupSourceHypervisorsPage;

    /// <summary>
    /// The backup destination hypervisors page.
    /// </summary>
    private Hypervisors backupDestinationHypervisorsPage;

    /// <summary>
    /// The virtual machines page.
    /// </summary>
    private VirtualMachines virtualMachinesPage;

    /// <summary>
    /// The VMware virtual machines destination page.
    /// </summary>
    private VMwareVirtualMachinesDestination vmwareVirtualMachinesDestinationPage;

    /// <summary>
    /// The single file restorable backup settings page.
    /// </summary>
    private SingleFileRestorableBackupSettings singleFileRestorableBackupSettings;

    /// <summary>
    /// The replication settings page.
    /// </summary>
    private ReplicationSettings replicationSettings;

    /// <summary>
    /// The is destination hyper v selected.
    /// </summary>
    private bool isDestinationHyperVSelected;

    /// <summary>
    /// The is source hyper v selected.
    /// </summary>
    private bool isSourceHyperVSelected;

    /// <summary>
    /// The is virtualization enabled.
    /// </summary>
    private bool isVirtualizationEnabled;

    /// <summary>
    /// The is sfrb enabled.
    /// </summary>
    private bool isSfrbEnabled;

    /// <summary>
    /// The index.
    /// </summary>
    private int index;
    #endregion

    #region Constructors and Destructors
    /// <summary>
    /// Initializes a new instance of the BackupWizardViewModel class.
    /// </summary>
    /// <param name="agentGroupViewModel">The agent group view model.</param>
    public BackupWizardViewModel(IAgentGroupViewModel agentGroupViewModel)
    {
      // The context is stored first because SetSupportedFeatures, called at the end of the
      // constructor, reads AgentGroupViewModel.Agent to get a client version. The property setter
      // also raises change notifications, so bindings attached later still see the current value.
      this.AgentGroupViewModel = agentGroupViewModel;
      this.BusyContent = Assets.ApplicationStrings.BusyIndicatorPleaseWait;
      // A fresh wizard starts as adding a backup job. WizardAction matters later: when the server
      // returns no policy, PopulateControlsFromBackupPolicy fetches job details only in
      // ViewOrEdit, and ValidateCompleted picks its virtual machine save branch by this value.
      this.JobType = JobType.BackupJob;
      this.WizardAction = WizardAction.Add;
      this.InstructionsText = Assets.ApplicationStrings.ToProceedClickNext;
      this.PreviousButtonContent = Assets.ApplicationStrings.Previous;
      this.NextButtonContent = Assets.ApplicationStrings.Next;
      // Next starts enabled, and the Finish-and-Overwrite drop-down indicator and tooltip start
      // hidden. ShowWizardStep reveals them only on the last page while editing an existing policy
      // whose context is a group or no context at all.
      this.IsNextButtonEnabled = true;
      this.NextButtonDropDownIndicatorVisibility = Visibility.Collapsed;
      this.NextButtonToolTipVisibility = Visibility.Collapsed;

      // With no context or no agent this passes version 0.0 to the SetSupportedFeatures overload
      // that takes a version; otherwise it passes the agent's backup client version.
      this.SetSupportedFeatures();
    }
    #endregion

    #region Public Events
    /// <summary>
    /// The request close event.
    /// </summary>
    public event Action RequestClose;
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    public string Title
    {
      get
      {
        return this.title;
      }

      set
      {
        // An ordinal comparison returns early when the text is unchanged, so no PropertyChanged is
        // raised for an identical string. Each property below uses the same equality guard before
        // storing and notifying.
        if (string.Equals(this.title, value, StringComparison.Ordinal))
        {
          return;
        }

        this.title = value;
        this.OnPropertyChanged("Title");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether IsBusy.
    /// </summary>
    public bool IsBusy
    {
      get
      {
        return this.isBusy;
      }

      // Code in this class changes the flag through SetIsBusy, which posts the assignment to the
      // dispatcher. This setter then runs on the UI thread, where bound busy indicators expect it.
      set
      {
        if (this.isBusy == value)
        {
          return;
        }

        this.isBusy = value;
        this.OnPropertyChanged("IsBusy");
      }
    }

    /// <summary>
    /// Gets or sets the agent group view model.
    /// </summary>
    public IAgentGroupViewModel AgentGroupViewModel
    {
      get
      {
        return this.agentGroupViewModel;
      }

      set
      {
        if (this.agentGroupViewModel == value)
        {
          return;
        }

        this.agentGroupViewModel = value;
        // Besides its own name, the setter raises PropertyChanged for LoadedCommand and
        // PreviousButtonClickCommand. Both command getters return a cached instance after first
        // use, so a binding that re-reads them gets the same command object back.
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("AgentGroupViewModel");
      }
    }

    /// <summary>
    /// Gets or sets the job id.
    /// </summary>
    public long JobId
    {
      get
      {
        return this.jobId;
      }

      set
      {
        if (this.jobId == value)
        {
          return;
        }

        this.jobId = value;
        this.OnPropertyChanged("JobId");
      }
    }

    /// <summary>
    /// Gets or sets the policy id.
    /// </summary>
    public long? PolicyId
    {
      get
      {
        return this.policyId;
      }

      set
      {
        if (this.policyId == value)
        {
          return;
        }

        this.policyId = value;
        // A non-null PolicyId puts the wizard in edit mode. LoadedCommand then titles it Update
        // and fetches the stored policy, GetBackupPolicyFromControls stamps the id onto each part
        // of the saved policy, and ToggleControlVisibility stops resetting the verify checkbox.
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("PolicyId");
      }
    }

    /// <summary>
    /// Gets or sets the job type.
    /// </summary>
    public JobType JobType
    {
      get
      {
        return this.jobType;
      }

      set
      {
        if (this.jobType == value)
        {
          return;
        }

        this.jobType = value;
        this.OnPropertyChanged("JobType");
      }
    }

    /// <summary>
    /// Gets or sets the busy content.
    /// </summary>
    public string BusyContent
    {
      get
      {
        return this.busyContent;
      }

      set
      {
        if (string.Equals(this.busyContent, value, StringComparison.Ordinal))
        {
          return;
        }

        this.busyContent = value;
        this.OnPropertyChanged("BusyContent");
      }
    }

    /// <summary>
    /// Gets or sets the instructions text.
    /// </summary>
    public string InstructionsText
    {
      get
      {
        return this.instructionsText;
      }

      set
      {
        if (string.Equals(this.instructionsText, value, StringComparison.Ordinal))
        {
          return;
        }

        this.instructionsText = value;
        this.OnPropertyChanged("InstructionsText");
      }
    }

    /// <summary>
    /// Gets or sets the next button content.
    /// </summary>
    public string NextButtonContent
    {
      get
      {
        return this.nextButtonContent;
      }

      set
      {
        if (string.Equals(this.nextButtonContent, value, StringComparison.Ordinal))
        {
          return;
        }

        this.nextButtonContent = value;
        this.OnPropertyChanged("NextButtonContent");
      }
    }

    /// <summary>
    /// Gets or sets the previous button content.
    /// </summary>
    public string PreviousButtonContent
    {
      get
      {
        return this.previousButtonContent;
      }

      set
      {
        if (string.Equals(this.previousButtonContent, value, StringComparison.Ordinal))
        {
          return;
        }

        this.previousButtonContent = value;
        this.OnPropertyChanged("PreviousButtonContent");
      }
    }

    /// <summary>
    /// Gets or sets the next button drop down indicator visibility.
    /// </summary>
    public Visibility NextButtonDropDownIndicatorVisibility
    {
      get
      {
        return this.nextButtonDropDownIndicatorVisibility;
      }

      set
      {
        if (this.nextButtonDropDownIndicatorVisibility == value)
        {
          return;
        }

        this.nextButtonDropDownIndicatorVisibility = value;
        this.OnPropertyChanged("NextButtonDropDownIndicatorVisibility");
      }
    }

    /// <summary>
    /// Gets or sets the next button tool tip visibility.
    /// </summary>
    public Visibility NextButtonToolTipVisibility
    {
      get
      {
        return this.nextButtonToolTipVisibility;
      }

      set
      {
        if (this.nextButtonToolTipVisibility == value)
        {
          return;
        }

        this.nextButtonToolTipVisibility = value;
        this.OnPropertyChanged("NextButtonToolTipVisibility");
      }
    }

    /// <summary>
    /// Gets or sets the dialog service.
    /// </summary>
    public IDialogService DialogService
    {
      get
      {
        return this.dialogService;
      }

      set
      {
        if (this.dialogService == value)
        {
          return;
        }

        this.dialogService = value;
        // ValidateCompleted reports WCF errors and validation warnings through this service, so it
        // must be assigned before any page finishes validating.
        this.OnPropertyChanged("LoadedCommand"); 
        this.OnPropertyChanged("DialogService");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is next button enabled.
    /// </summary>
    public bool IsNextButtonEnabled
    {
      get
      {
        return this.isNextButtonEnabled;
      }

      set
      {
        if (this.isNextButtonEnabled == value)
        {
          return;
        }

        this.isNextButtonEnabled = value;
        // NextButtonClickCommand's CanExecute delegate returns IsNextButtonEnabled, so raising its
        // name alongside this property lets bound buttons pick up the new state.
        this.OnPropertyChanged("NextButtonClickCommand");
        this.OnPropertyChanged("IsNextButtonEnabled");
      }
    }

    /// <summary>
    /// Gets or sets the header text.
    /// </summary>
    public string HeaderText
    {
      get
      {
        return this.headerText;
      }

      set
      {
        if (string.Equals(this.headerText, value, StringComparison.Ordinal))
        {
          return;
        }

        this.headerText = value;
        this.OnPropertyChanged("HeaderText");
      }
    }

    /// <summary>
    /// Gets or sets the main content.
    /// </summary>
    public WizardPage MainContent
    {
      get
      {
        return this.mainContent;
      }

      set
      {
        if (this.mainContent == value)
        {
          return;
        }

        this.mainContent = value;
        this.OnPropertyChanged("MainContent");
      }
    }

    /// <summary>
    /// Gets a value indicating whether is previous button enabled.
    /// </summary>
    public bool IsPreviousButtonEnabled
    {
      get
      {
        // Previous is enabled on every page except the first. For example, Index 0 gives false and
        // Index 3 gives true; PreviousButtonClickCommand uses this getter as its CanExecute.
        return this.Index != 0;
      }
    }

    /// <summary>
    /// Gets the loaded command.
    /// </summary>
    public ICommand LoadedCommand
    {
      get
      {
        // The command is created once and cached. Running it builds every page control, wires
        // their events, sets the default page list, shows the first page and, for an existing
        // policy, starts the asynchronous load. The busy flag is set first and cleared either
        // right away for a new policy or in the service callback.
        return this.loadedCommand ?? (this.loadedCommand = new RelayCommand(
          () =>
            {
              this.SetIsBusy(true);
              // The title is built by concatenation: PolicyId set gives "Update Backup Wizard",
              // otherwise "New Backup Wizard".
              string strTitle = string.Empty;
              if (this.PolicyId != null)
              {
                strTitle += "Update";
              }
              else
              {
                strTitle += "New";
              }

              this.Title = strTitle + " Backup Wizard";

              // The name page receives the policy id, the agent id only when the context is a
              // single agent, and the group id whenever any context exists. With no context, both
              // ids are null.
              BackupName page = new BackupName { PolicyId = this.PolicyId, AgentId = this.AgentGroupViewModel != null && this.AgentGroupViewModel.IsAgent ? this.AgentGroupViewModel.Agent.AgentId : (long?)null, GroupId = this.AgentGroupViewModel != null ? this.AgentGroupViewModel.GroupId : (long?)null };
              this.BackupNamePage = page;

              // Every page's ValidateCompleted goes to the same handler. That handler works out
              // which page finished by comparing pages[Index] with the page fields, so each new
              // page must be subscribed the same way.
              this.BackupNamePage.ValidateCompleted += this.ValidateCompleted;
              // All four selection radio buttons run ToggleControlVisibility when checked. That
              // rebuilds the page list and the settings page state, including when
              // PopulateControlsFromBackupPolicy checks them from a loaded policy.
              this.BackupNamePage.rbFileSystem.Checked += this.OnFileSystemRadioButtonChecked;
              this.BackupNamePage.rbImage.Checked += this.OnImageRadioButtonChecked;
              this.BackupNamePage.rbFileLevelOrSFRB.Checked += this.OnVirtualMachineRadioButtonChecked;
              this.BackupNamePage.rbFileReplicationOrCopyOrClone.Checked += this.OnVirtualMachineRadioButtonChecked;
              // Image backup stays selectable with no context, for a group, or for an agent that
              // reports disk and partition backup support. It is disabled only for a single agent
              // without that support.
              this.BackupNamePage.rbImage.IsEnabled = this.AgentGroupViewModel == null || this.AgentGroupViewModel.IsGroup || this.AgentGroupViewModel.Agent.SupportsDiskAndPartitionBackup;
              // Virtualization needs a non-null, connected, single agent that the user can edit
              // and whose agent view model reports virtualization support. All three virtual
              // machine radio buttons share this one flag, so they are enabled or disabled
              // together.
              bool virtualizationOptionIsSupported = this.AgentGroupViewModel != null && this.AgentGroupViewModel.Agent != null && this.AgentGroupViewModel.Agent.IsConnected && !this.AgentGroupViewModel.IsGroup && this.AgentGroupViewModel.CanEdit && this.AgentGroupViewModel.AgentViewModel.IsVirtualizationSupported;
              this.BackupNamePage.rbVirtualMachine.IsEnabled = virtualizationOptionIsSupported;
              this.BackupNamePage.rbFileLevelOrSFRB.IsEnabled = virtualizationOptionIsSupported;
              this.BackupNamePage.rbFileReplicationOrCopyOrClone.IsEnabled = virtualizationOptionIsSupported;

              bool agentIsConnected = false;
              Guid agentGuid = Guid.Empty;
              string machineName = null;
              // This reads the virtual machine radio button right after the name page is built,
              // before any policy is loaded. The resulting flag is handed to the source and
              // schedule pages as their starting virtualization state.
              var isVirtualMachine = this.BackupNamePage.rbVirtualMachine.IsChecked;
              bool isVirtualizationEnabled = isVirtualMachine.HasValue && isVirtualMachine.Value;
              // Connection state, GUID and machine name are filled only for a single agent with a
              // non-null model. Groups and the no-context case leave them at false, Guid.Empty and
              // null, which the source, advanced and destination pages then receive.
              if (this.AgentGroupViewModel != null && this.AgentGroupViewModel.IsAgent)
              {
                var agentModel = this.AgentGroupViewModel.Agent;
                if (agentModel != null)
                {
                  agentIsConnected = agentModel.IsConnected;
                  agentGuid = agentModel.AgentGuid;
                  machineName = agentModel.MachineName;
                }
              }

              // The source page is stored in a plain field rather than through a property, so no
              // change notification is raised. ValidateCompleted compares pages[Index] with this
              // field by reference to find out when source validation finished.
              this.backupSourcePage = new BackupSource(agentIsConnected) { PolicyId = this.PolicyId, AgentGuid = agentGuid, MachineName = machineName, IsVirtualizationEnabled = isVirtualizationEnabled };
              this.backupSourcePage.ValidateCompleted += this.ValidateCompleted;

              // The advanced page is built from the same agent GUID and machine name.
              // GetBackupPolicyFromControls later reads its checked tree items when manual
              // selection is chosen.
              this.backupSourceAdvancedPage = new BackupSourceAdvanced(agentGuid, machineName);
              this.backupSourceAdvancedPage.ValidateCompleted += this.ValidateCompleted;

              // The destination page learns whether the agent is connected, and which agent and
              // machine it belongs to, before the user browses for a target.
              this.BackupDestinationPage = new BackupDestination { AgentConnected = agentIsConnected, AgentGuid = agentGuid, MachineName = machineName };
              this.BackupDestinationPage.ValidateCompleted += this.ValidateCompleted;

              this.BackupSettingsPage = new BackupSettings { AgentGroupViewModel = this.AgentGroupViewModel, IsDisasterRecoveryOptionEnabled = this.BackupNamePage.rbImage.IsChecked.HasValue };
              this.BackupSettingsPage.ValidateCompleted += this.ValidateCompleted;
              // The empty-folders checkbox and the network credentials tab stay enabled unless a
              // known agent lacks the matching feature. No context or no agent leaves them
              // enabled.
              this.BackupSettingsPage.cbBackupEmptyFolders.IsEnabled = (this.AgentGroupViewModel == null) || (this.AgentGroupViewModel.Agent == null) || (this.AgentGroupViewModel.Agent.SupportsBackupRestoreEmptyFoldersSetting);
              this.BackupSettingsPage.networkCredentialsTab.IsEnabled = (this.AgentGroupViewModel == null) || (this.AgentGroupViewModel.Agent == null) || (this.AgentGroupViewModel.Agent.SupportsNetworkCredentials);

              // The e-mail settings control gets the agent, or null when there is no context.
              this.BackupSettingsPage.notificationSettings.EmailSettings.Agent = this.AgentGroupViewModel == null ? null : this.AgentGroupViewModel.Agent;

              // The schedule page is built with the virtualization flag read above. ShowWizardStep
              // overwrites its IsVirtualizationEnabled and related flags on each step while in
              // virtual machine mode.
              this.BackupSchedulePage = new BackupSchedule(isVirtualizationEnabled);
              this.BackupSchedulePage.ValidateCompleted += this.ValidateCompleted;

              // Both maximum runtime boxes follow one rule: disabled only when a known agent lacks
              // maximum runtime support. GetBackupPolicyFromSchedulePageControls still reads their
              // values whether enabled or not.
              this.BackupSchedulePage.tbMaximumRuntimeHours.IsEnabled = (this.AgentGroupViewModel == null) || (this.AgentGroupViewModel.Agent == null) || (this.AgentGroupViewModel.Agent.SupportsMaximumRuntime); 
              this.BackupSchedulePage.tbMaximumRuntimeMinutes.IsEnabled = (this.AgentGroupViewModel == null) || (this.AgentGroupViewModel.Agent == null) || (this.AgentGroupViewModel.Agent.SupportsMaximumRuntime);

              // The default six-page list must exist before ShowWizardStep, which indexes
              // pages[Index]. Index is still 0 at this point, so the name page is shown first.
              this.LoadDefaultPages();
              this.ShowWizardStep();

              // For an existing policy, the context picks the service call: a single agent uses
              // the agent variant with the agent id, a group uses the group variant with the group
              // id, and no context uses the plain call. All three ask for the Backup category.
              if (this.PolicyId != null)
              {
                var client = new ManagementServiceClientFactory().Create();
                if (this.AgentGroupViewModel != null && this.AgentGroupViewModel.IsAgent)
                {
                  // The handler variable is declared as null before the lambda is assigned, so the
                  // lambda can refer to itself and detach from the client on its first completion.
                  // The same pattern is used for every service callback in this class.
                  EventHandler<GetBackupPolicyForAgentCompletedEventArgs> getBackupPolicyForAgentCompleted = null;
                  getBackupPolicyForAgentCompleted = (s, e) =>
                    {
                      client.GetBackupPolicyForAgentCompleted -= getBackupPolicyForAgentCompleted;

                      // On error the busy flag is cleared and the exception goes to WcfExceptions;
                      // the pages keep their defaults. On success the controls are filled before
                      // busy is cleared, so the indicator covers the whole load.
                      if (e.Error != null)
                      {
                        this.SetIsBusy(false);
                        WcfExceptions.HandleWcfException(e.Error);
                        return;
                      }

                      this.PopulateControlsFromBackupPolicy(e.Result);
                      this.SetIsBusy(false);
                    };

                  client.GetBackupPolicyForAgentCompleted += getBackupPolicyForAgentCompleted;
                  client.GetBackupPolicyForAgentAsync(this.PolicyId.Value, this.AgentGroupViewModel.Agent.AgentId, BackupPolicyCategory.Backup);
                }
                else if (this.AgentGroupViewModel != null && this.AgentGroupViewModel.IsGroup)
                {
                  EventHandler<GetBackupPolicyForGroupCompletedEventArgs> getBackupPolicyForGroupCompleted = null;
                  getBackupPolicyForGroupCompleted = (s, e) =>
                    {
                      client.GetBackupPolicyForGroupCompleted -= getBackupPolicyForGroupCompleted;

                      if (e.Error != null)
                      {
                        this.SetIsBusy(false);
                        WcfExceptions.HandleWcfException(e.Error);
                        return;
                      }

                      this.PopulateControlsFromBackupPolicy(e.Result);
                      this.SetIsBusy(false);
                    };

                  client.GetBackupPolicyForGroupCompleted += getBackupPolicyForGroupCompleted;
                  client.GetBackupPolicyForGroupAsync(this.PolicyId.Value, this.AgentGroupViewModel.Group.GroupId, BackupPolicyCategory.Backup);
                }
                else
                {
                  EventHandler<GetBackupPolicyCompletedEventArgs> getBackupPolicyCompleted = null;
                  getBackupPolicyCompleted = (s, e) =>
                    {
                      client.GetBackupPolicyCompleted -= getBackupPolicyCompleted;

                      if (e.Error != null)
                      {
                        this.SetIsBusy(false);
                        WcfExceptions.HandleWcfException(e.Error);
                        return;
                      }

                      this.PopulateControlsFromBackupPolicy(e.Result);
                      this.SetIsBusy(false);
                    };

                  client.GetBackupPolicyCompleted += getBackupPolicyCompleted;
                  client.GetBackupPolicyAsync(this.PolicyId.Value, BackupPolicyCategory.Backup);
                }
              }
              else
              {
                // A new policy has nothing to fetch, so busy is cleared right away. SetIsBusy
                // posts through the dispatcher, so the flag flips after the current dispatcher
                // work has run.
                this.SetIsBusy(false);
              }
            }, 
          () => true));
      }
    }

    /// <summary>
    /// Gets the go to previous page command.
    /// </summary>
    public ICommand PreviousButtonClickCommand
    {
      get
      {
        return this.previousButtonClickCommand ?? (this.previousButtonClickCommand = new RelayCommand(
          () =>
            {
              // Busy is raised before moving. An Index of -1 means no active page, and the command
              // stops there.
              this.SetIsBusy(true);

              if (this.Index == -1)
              {
                return;
              }
              
              bool sourceIsHyperV = false;

              // The page being left is captured before Index changes. Each skip test below refers
              // to that page, not to where Index ends up.
              UIElement activePage = this.pages[this.Index];
              // This mirrors the forward skip in ValidateCompleted. Unless manual item selection
              // is chosen with a connected agent, leaving the destination page steps back over the
              // advanced page as well. For example, Index 3 goes to 2 here and to 1 below, which
              // lands on the source page.
              if (activePage is BackupDestination && !this.IsVirtualizationEnabled)
              {
                var sourcePage = this.pages.Single(x => x is BackupSource) as BackupSource;
                if (sourcePage.LetMeSelectItemsManuallyRadioButton.IsChecked != true || this.AgentGroupViewModel == null || this.AgentGroupViewModel.Agent == null || !this.AgentGroupViewModel.Agent.IsConnected)
                {
                  this.Index--;
                }
              }

              this.Index--;

              // In virtual machine mode the list is 0 name, 1 source hypervisors, 2 virtual
              // machines, 3 destination, 4 destination hypervisors (the same object as 1), 5
              // VMware destination, 6 settings, 7 schedule. The extra decrements below undo the
              // forward skips made by ShowWizardStep.
              if (this.IsVirtualizationEnabled)
              {
                // sourceIsHyperV is taken from the destination hypervisor selection when one
                // exists, and stays false otherwise.
                if (this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.DestinationHypervisor != null)
                {
                  sourceIsHyperV = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.DestinationHypervisor.IsHyperV;
                }

                // In replication mode with a Hyper-V target, leaving the VMware destination page
                // (5) steps back twice: 5 to 4 to 3. ShowWizardStep then moves forward from the
                // destination page to 4 again, because replication skips the destination page
                // going forward.
                if (activePage is VMwareVirtualMachinesDestination && sourceIsHyperV && this.isReplicationEnabled)
                {
                  this.Index--;
                }

                // In single-file-restorable mode, leaving settings (6) goes 6 to 5 and then down
                // by 2 to 3, the destination page. This undoes the jump of 2 that ShowWizardStep
                // makes from index 4 straight to settings.
                if (activePage is BackupSettings && this.IsSfrbEnabled)
                {
                  this.Index -= 2;
                }

                // In replication mode with a Hyper-V target, leaving settings steps from 6 to 5
                // and then to 4. That skips the VMware destination page, which ShowWizardStep
                // skipped going forward for a Hyper-V destination.
                if (activePage is BackupSettings && this.isReplicationEnabled && sourceIsHyperV)
                {
                  this.Index--;
                }

                // In replication mode, leaving a hypervisor page at index 4 goes 4 to 3 to 2, the
                // virtual machines page. Leaving index 1 reaches 0, and the Index > 0 check keeps
                // it there.
                if (activePage is Hypervisors && this.isReplicationEnabled && this.Index > 0)
                {
                  this.Index--;
                }
              }
              
              // ShowWizardStep can still move Index after these skips. For example, in replication
              // mode landing on 3 makes it advance to 4, so the destination hypervisor step is
              // what gets displayed.
              this.ShowWizardStep();
              this.SetIsBusy(false);
            }, 
          () => this.IsPreviousButtonEnabled));
      }
    }

    /// <summary>
    /// Gets the go to next page command.
    /// </summary>
    public ICommand NextButtonClickCommand
    {
      get
      {
        // Next never changes Index itself. It asks the active page to validate asynchronously and
        // passes the command parameter along. The outcome comes back through ValidateCompleted,
        // which reads result.EventArgs for FinishAndOverwrite on the schedule page.
        return this.nextButtonClickCommand ?? (this.nextButtonClickCommand = new RelayCommand<string>(
          commandParameter =>
            {
              this.SetIsBusy(true);
              var activePage = this.pages[this.Index];
              var wizardPage = activePage as WizardPage;
              if (wizardPage != null)
              {
                // ValidateAsync returns before validation finishes. Busy has already been raised,
                // and it is lowered in ValidateCompleted once the page reports back.
                wizardPage.ValidateAsync(commandParameter);
              }
            },
              commandParameter => this.IsNextButtonEnabled));
      }
    }

    /// <summary>
    /// Gets or sets the agent id.
    /// </summary>
    public Guid AgentId
    {
      get
      {
        return this.agentId;
      }

      set
      {
        if (this.agentId == value)
        {
          return;
        }

        this.agentId = value;
        // ToggleControlVisibility sets this from the agent's GUID when a virtual machine type is
        // picked. The hypervisor, virtual machines and VMware destination pages are then built
        // from it and queried with it.
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("AgentId");
      }
    }

    /// <summary>
    /// Gets or sets the backup job schedule.
    /// </summary>
    public BackupPolicySchedule BackupPolicySchedule
    {
      get
      {
        return this.backupPolicySchedule;
      }

      set
      {
        if (this.backupPolicySchedule == value)
        {
          return;
        }

        this.backupPolicySchedule = value;
        // GetBackupPolicyFromControls and the virtual machine save branches replace this with a
        // freshly built schedule before saving, so it only holds a value after the schedule page
        // has been read.
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("BackupPolicySchedule");
      }
    }

    /// <summary>
    /// Gets or sets the Backup Name page.
    /// </summary>
    public BackupName BackupNamePage
    {
      get
      {
        return this.backupNamePage;
      }

      set
      {
        if (this.backupNamePage == value)
        {
          return;
        }

        this.backupNamePage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("BackupNamePage");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether backup policy is read only.
    /// </summary>
    public bool IsVirtualMachineBackupJobReadOnly
    {
      get
      {
        return this.isVirtualMachineBackupJobReadOnly;
      }

      set
      {
        if (this.isVirtualMachineBackupJobReadOnly == value)
        {
          return;
        }

        // PopulateControlsFromBackupPolicy sets this to true when the server returns no policy. In
        // that mode ShowWizardStep fills the pages from VirtualMachineReplicationBackupJob or
        // VirtualMachineFileLevelBackupJob and disables the hypervisor grid, the add-host button
        // and the destination box.
        this.isVirtualMachineBackupJobReadOnly = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("IsVirtualMachineBackupJobReadOnly");
      }
    }

    /// <summary>
    /// Gets or sets the virtual machine replication job.
    /// </summary>
    public VirtualMachineReplicationBackupJob VirtualMachineReplicationBackupJob
    {
      get
      {
        return this.virtualMachineReplicationBackupJob;
      }

      set
      {
        if (this.virtualMachineReplicationBackupJob == value)
        {
          return;
        }

        this.virtualMachineReplicationBackupJob = value;
        // ShowWizardStep reads this job, and the file-level job below, only when
        // IsVirtualMachineBackupJobReadOnly is true. Their Source and Destination parts then drive
        // which hypervisor, machine, destination and settings are shown.
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("VirtualMachineReplicationBackupJob");
      }
    }

    /// <summary>
    /// Gets or sets the virtual machine file level job.
    /// </summary>
    public VirtualMachineFileLevelBackupJob VirtualMachineFileLevelBackupJob
    {
      get
      {
        return this.virtualMachineFileLevelBackupJob;
      }

      set
      {
        if (this.virtualMachineFileLevelBackupJob == value)
        {
          return;
        }

        this.virtualMachineFileLevelBackupJob = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("VirtualMachineFileLevelBackupJob");
      }
    }

    /// <summary>
    /// Gets or sets the wizard action.
    /// </summary>
    public WizardAction WizardAction
    {
      get
      {
        return this.wizardAction;
      }

      set
      {
        if (this.wizardAction == value)
        {
          return;
        }

        this.wizardAction = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("WizardAction");
      }
    }

    /// <summary>
    /// Gets or sets the Backup Destination page.
    /// </summary>
    public BackupDestination BackupDestinationPage
    {
      get
      {
        return this.backupDestinationPage;
      }

      set
      {
        if (this.backupDestinationPage == value)
        {
          return;
        }

        this.backupDestinationPage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("BackupDestinationPage");
      }
    }

    /// <summary>
    /// Gets or sets the Backup Settings page.
    /// </summary>
    public BackupSettings BackupSettingsPage
    {
      get
      {
        return this.backupSettingsPage;
      }

      set
      {
        if (this.backupSettingsPage == value)
        {
          return;
        }

        this.backupSettingsPage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("BackupSettingsPage");
      }
    }

    /// <summary>
    /// Gets or sets the Backup Schedule page.
    /// </summary>
    public BackupSchedule BackupSchedulePage
    {
      get
      {
        return this.backupSchedulePage;
      }

      set
      {
        if (this.backupSchedulePage == value)
        {
          return;
        }

        this.backupSchedulePage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("BackupSchedulePage");
      }
    }

    /// <summary>
    /// Gets or sets the Backup Source HyperVisors page.
    /// </summary>
    public Hypervisors BackupSourceHypervisorsPage
    {
      get
      {
        return this.backupSourceHypervisorsPage;
      }

      set
      {
        if (this.backupSourceHypervisorsPage == value)
        {
          return;
        }

        this.backupSourceHypervisorsPage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("BackupSourceHypervisorsPage");
      }
    }

    /// <summary>
    /// Gets or sets the Backup Destination HyperVisors page.
    /// </summary>
    public Hypervisors BackupDestinationHypervisorsPage
    {
      get
      {
        return this.backupDestinationHypervisorsPage;
      }

      set
      {
        if (this.backupDestinationHypervisorsPage == value)
        {
          return;
        }

        this.backupDestinationHypervisorsPage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("BackupDestinationHypervisorsPage");
      }
    }

    /// <summary>
    /// Gets or sets the Virtual Machines page.
    /// </summary>
    public VirtualMachines VirtualMachinesPage
    {
      get
      {
        return this.virtualMachinesPage;
      }

      set
      {
        if (this.virtualMachinesPage == value)
        {
          return;
        }

        this.virtualMachinesPage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("VirtualMachinesPage");
      }
    }

    /// <summary>
    /// Gets or sets the Vmware Virtual Machines destination page.
    /// </summary>
    public VMwareVirtualMachinesDestination VmwareVirtualMachinesDestinationPage
    {
      get
      {
        return this.vmwareVirtualMachinesDestinationPage;
      }

      set
      {
        if (this.vmwareVirtualMachinesDestinationPage == value)
        {
          return;
        }

        this.vmwareVirtualMachinesDestinationPage = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("VmwareVirtualMachinesDestinationPage");
      }
    }

    /// <summary>
    /// Gets or sets the single file restorable backup settings page.
    /// </summary>
    public SingleFileRestorableBackupSettings SingleFileRestorableBackupSettings
    {
      get
      {
        return this.singleFileRestorableBackupSettings;
      }

      set
      {
        if (this.singleFileRestorableBackupSettings == value)
        {
          return;
        }

        this.singleFileRestorableBackupSettings = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("SingleFileRestorableBackupSettings");
      }
    }

    /// <summary>
    /// Gets or sets the replication settings page.
    /// </summary>
    public ReplicationSettings ReplicationSettings
    {
      get
      {
        return this.replicationSettings;
      }

      set
      {
        if (this.replicationSettings == value)
        {
          return;
        }

        this.replicationSettings = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("ReplicationSettings");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is destination hyper v selected.
    /// </summary>
    public bool IsDestinationHyperVSelected
    {
      get
      {
        return this.isDestinationHyperVSelected;
      }

      set
      {
        if (this.isDestinationHyperVSelected == value)
        {
          return;
        }

        this.isDestinationHyperVSelected = value;
        this.OnPropertyChanged("IsDestinationHyperVSelected");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is source hyper v selected.
    /// </summary>
    public bool IsSourceHyperVSelected
    {
      get
      {
        return this.isSourceHyperVSelected;
      }

      set
      {
        if (this.isSourceHyperVSelected == value)
        {
          return;
        }

        // ShowWizardStep sets this from the source hypervisor's IsHyperV on the source step and
        // again from index 2 onward. The schedule page, the replication settings view and the
        // single-file-restorable default backup type all depend on it.
        this.isSourceHyperVSelected = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("IsSourceHyperVSelected");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is virtualization enabled.
    /// </summary>
    public bool IsVirtualizationEnabled
    {
      get
      {
        return this.isVirtualizationEnabled;
      }

      set
      {
        if (this.isVirtualizationEnabled == value)
        {
          return;
        }

        // ShowWizardStep derives this on every step from the name page's virtual machine radio
        // button, so setting it elsewhere is overwritten on the next step. Previous,
        // ValidateCompleted and GetBackupPolicyFromControls all branch on it.
        this.isVirtualizationEnabled = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("IsVirtualizationEnabled");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether is sfrb enabled.
    /// </summary>
    public bool IsSfrbEnabled
    {
      get
      {
        return this.isSfrbEnabled;
      }

      set
      {
        if (this.isSfrbEnabled == value)
        {
          return;
        }

        // Like IsVirtualizationEnabled, ShowWizardStep refreshes this each step in virtual machine
        // mode from the file-level radio button. It drives the jump over the hypervisor and VMware
        // pages and the matching jump back.
        this.isSfrbEnabled = value;
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("IsSfrbEnabled");
      }
    }

    /// <summary>
    /// Gets or sets the index.
    /// </summary>
    private int Index
    {
      get
      {
        return this.index;
      }

      set
      {
        if (this.index == value)
        {
          return;
        }

        // Changing the page raises IsPreviousButtonEnabled and all three commands, so a bound
        // Previous button can re-query CanExecute on the new Index.
        this.index = value;
        this.OnPropertyChanged("IsPreviousButtonEnabled");
        this.OnPropertyChanged("PreviousButtonClickCommand");
        this.OnPropertyChanged("LoadedCommand");
        this.OnPropertyChanged("NextButtonClickCommand");
        this.OnPropertyChanged("Index");
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// The set is busy.
    /// </summary>
    /// <param name="isBusy">The is busy.</param>
    public void SetIsBusy(bool isBusy)
    {
      // BeginInvoke queues the assignment on the UI dispatcher and returns at once, so service
      // callbacks on any thread can call this. Calls run in the order queued, so SetIsBusy(true)
      // followed by SetIsBusy(false) ends with IsBusy false.
      Deployment.Current.Dispatcher.BeginInvoke(
        () =>
        {
          this.IsBusy = isBusy;
        });
    }

    /// <summary>
    /// The get policy selection type.
    /// </summary>
    /// <returns>
    /// The policy selection type
    /// </returns>
    public int GetPolicySelectionType()
    {
      // Maps the name page choice to a BackupPolicySelectionType value. File system is checked
      // first, then image, then virtual machine file level, and anything else counts as virtual
      // machine replication. Only the first test guards against a null IsChecked; the later tests
      // read .Value, so those radio buttons must hold a definite state.
      if (this.BackupNamePage.rbFileSystem.IsChecked != null && this.BackupNamePage.rbFileSystem.IsChecked.Value)
      {
        return (int)BackupPolicySelectionType.FileSystem;
      }

      if (this.BackupNamePage.rbImage.IsChecked.Value)
      {
        return (int)BackupPolicySelectionType.DiskPartition;
      }

      if (this.BackupNamePage.rbFileLevelOrSFRB.IsChecked.Value)
      {
        return (int)BackupPolicySelectionType.VmFileLevel;
      }

      return (int)BackupPolicySelectionType.VmFileReplication;
    }

    /// <summary>
    /// Closes this instance, Raising the <c>RequestClose</c> event and hence closing the dialog window
    /// </summary>
    public virtual void Close()
    {
      // Raises RequestClose for whoever listens, and does nothing when no handler is attached.
      // Each successful save path calls this after clearing busy.
      if (this.RequestClose != null)
      {
        this.RequestClose();
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// The get backup policy from controls.
    /// </summary>
    /// <returns>
    /// The backup policy.
    /// </returns>
    private BackupPolicy GetBackupPolicyFromControls()
    {
      // Reads every relevant control into a new BackupPolicy: basic data, a device, either
      // explicit selections or a custom selection, encrypted settings and a schedule.
      // ValidateCompleted calls it only on the schedule page outside virtual machine mode, when
      // all pages have already been validated.
      BackupPolicy backupPolicy = new BackupPolicy();

      BackupPolicyBasicData basicData = new BackupPolicyBasicData();
      basicData.PolicyName = this.BackupNamePage.tbBackupPolicyName.Text;
      basicData.PolicyDescription = this.BackupNamePage.tbBackupPolicyDescription.Text;
      basicData.PolicySelectionType = this.GetPolicySelectionType();

      custom_selection customSelection = null;
      BackupPolicyDevice device = new BackupPolicyDevice();

      ObservableCollection<BackupPolicySelection> selections = null;
      BackupPolicySetting settings = new BackupPolicySetting();
      // With manual selection, each tree item that is checked or partly checked becomes a "+"
      // include entry, and each unchecked item becomes a "-" exclude entry. Other states are left
      // out. New policies use PolicyId 0 in these entries.
      if (this.backupSourcePage.LetMeSelectItemsManuallyRadioButton.IsChecked.Value)
      {
        selections = new ObservableCollection<BackupPolicySelection>();
        var shares = this.backupSourceAdvancedPage.GetCheckedItems();

        foreach (var treeViewObject in shares)
        {
          if (treeViewObject.CheckedState == CheckedStates.Checked || treeViewObject.CheckedState == CheckedStates.IndeterminateChecked)
          {
            selections.Add(new BackupPolicySelection { PolicyId = this.PolicyId ?? 0, Path = treeViewObject.Path, SelectionType = "+" });
          }
          else if (treeViewObject.CheckedState == CheckedStates.Unchecked)
          {
            selections.Add(new BackupPolicySelection { PolicyId = this.PolicyId ?? 0, Path = treeViewObject.Path, SelectionType = "-" });
          }
        }
      }
      else
      {
        if (this.backupSourcePage.CustomSelectionRadioButton.IsChecked.Value)
        {
          // With custom selection, the selected grid row is cast to CustomSelectionViewModel and
          // its CustomSelection is used, so a row must be selected at this point. Selections then
          // stay null.
          customSelection = (this.backupSourcePage.CustomSelectionsGridView.SelectedItem as CustomSelectionViewModel).CustomSelection;
        }
        else if (this.backupSourcePage.UsePreviouslySavedJobRadioButton.IsChecked.Value)
        {
        }
      }

      device.SessionName = this.BackupNamePage.tbBackupName.Text;
      string backupPolicyDestination = this.BackupDestinationPage.tbBackupDestination.Text;
      string destination = backupPolicyDestination;
      // For a non-virtual-machine destination that is not a backup server and ends in .nbd, the
      // file name is cut off and the folder is kept with a trailing backslash. For example,
      // D:\Backups\Weekly.nbd becomes D:\Backups\. PopulateControlsFromBackupPolicy rebuilds the
      // full path by appending the media name and .nbd.
      if (!this.BackupDestinationPage.IsBackupServerDestination() && !this.IsVirtualizationEnabled && destination.EndsWith(".nbd"))
      {
        destination = backupPolicyDestination.Substring(0, backupPolicyDestination.LastIndexOf("\\", StringComparison.Ordinal));
        if (!PathHelper.HasLastSlash(destination))
        {
          destination = destination + "\\";
        }
      }

      device.DevicePath = destination;
      device.MediaName = this.BackupDestinationPage.tbMediaName.Text;

      settings.BackupACL = this.BackupSettingsPage.cbBackupACL.IsChecked.Value;
      settings.BackupCompressFiles = this.BackupSettingsPage.cbUseSoftwareCompression.IsChecked.Value;
      settings.BackupDeviceDLMEnable = this.BackupSettingsPage.cbEnableDriveLetterManagement.IsChecked.Value;
      settings.BackupEjectMedia = this.BackupSettingsPage.cbEjectMedia.IsChecked.Value;
      settings.BackupEnableVSS = this.BackupSettingsPage.cbEnableOpenFileBackup.IsChecked.Value;
      settings.BackupEncryptFiles = this.BackupSettingsPage.cbEncryptFiles.IsChecked.Value;
      settings.BackupForceDatabaseFull = this.BackupSettingsPage.cbBackupDatabaseInFullMode.IsChecked.Value;
      settings.BackupEmptyFolders = this.BackupSettingsPage.cbBackupEmptyFolders.IsChecked.Value;

      // The backup mode is parsed from the selected item's Content text, ignoring case, so each
      // item's text must name a BackupType member. PopulateControlsFromBackupPolicy matches the
      // other way by comparing Content with BackupType.ToString().
      BackupType backupType = (BackupType)Enum.Parse(typeof(BackupType), ((ComboBoxItem)this.BackupSettingsPage.cbBackupMode.SelectedValue).Content.ToString(), true);
      settings.BackupType = backupType;
      settings.DRImageType = null;
      settings.DRBaseImageFilePath = null;
      
      bool isImageBackup = this.BackupNamePage.rbImage.IsChecked == true;

      // Image backups add disaster recovery data. A Full backup stores the image type from the
      // selected item's Tag, and any other mode stores the base image file path. Encryption type
      // defaults to Aes128 unless encryption is checked. The media name is replaced by the backup
      // name.
      if (isImageBackup)
      {
        // if image backup
        if (backupType == BackupType.Full)
        {
          settings.DRImageType = (int)((ComboBoxItem)this.BackupSettingsPage.cbImageType.SelectedValue).Tag;
        }
        else
        {
          settings.DRBaseImageFilePath = this.BackupSettingsPage.tbBaseImageFilePath.Text;
        }

        EncryptionType encryptonType = EncryptionType.Aes128;
        if (this.BackupSettingsPage.cbEncryptFiles.IsChecked.Value)
        {
          encryptonType = (EncryptionType)Enum.Parse(typeof(EncryptionType), ((ComboBoxItem)this.BackupSettingsPage.cbEncryptionType.SelectedValue).Tag.ToString(), true);
        }

        settings.EncryptionType = encryptonType;
        device.MediaName = this.BackupNamePage.tbBackupName.Text;
      }

      settings.BackupVerify = this.BackupSettingsPage.cbVerifyDataAfterBackup.IsChecked.Value;
      // Write mode is parsed from the selected item's Tag as a BackupWriteMode name, and chunk
      // size comes from int.Parse of its Tag. Those tags therefore need to hold valid enum names
      // and integers; PopulateControlsFromBackupPolicy reselects items by comparing the same Tag
      // text.
      settings.BackupWriteMode = (BackupWriteMode)Enum.Parse(typeof(BackupWriteMode), ((ComboBoxItem)this.BackupSettingsPage.cbWriteMode.SelectedValue).Tag.ToString(), true);
      settings.ChunkSize = int.Parse(((ComboBoxItem)this.BackupSettingsPage.cbMediaChunk.SelectedValue).Tag.ToString());
      // Each date filter is stored only when its checkbox is ticked and is null otherwise. On load
      // the checkbox is set from HasValue, so a null date comes back as an unticked filter.
      settings.DateAccessedEnd = this.BackupSettingsPage.filterSettings.cbAccessedTo.IsChecked.Value ? this.BackupSettingsPage.filterSettings.dpAccessedTo.SelectedValue : (DateTime?)null;
      settings.DateAccessedStart = this.BackupSettingsPage.filterSettings.cbAccessedFrom.IsChecked.Value ? this.BackupSettingsPage.filterSettings.dpAccessedFrom.SelectedValue : (DateTime?)null;
      settings.DateCreatedEnd = this.BackupSettingsPage.filterSettings.cbCreatedTo.IsChecked.Value ? this.BackupSettingsPage.filterSettings.dpCreatedTo.SelectedValue : (DateTime?)null;
      settings.DateCreatedStart = this.BackupSettingsPage.filterSettings.cbCreatedFrom.IsChecked.Value ? this.BackupSettingsPage.filterSettings.dpCreatedFrom.SelectedValue : (DateTime?)null;
      settings.DateModifiedEnd = this.BackupSettingsPage.filterSettings.cbModifiedTo.IsChecked.Value ? this.BackupSettingsPage.filterSettings.dpModifiedTo.SelectedValue : (DateTime?)null;
      settings.DateModifiedStart = this.BackupSettingsPage.filterSettings.cbModifiedFrom.IsChecked.Value ? this.BackupSettingsPage.filterSettings.dpModifiedFrom.SelectedValue : (DateTime?)null;
      settings.EmailLog = this.BackupSettingsPage.notificationSettings.cbEmailLog.IsChecked.Value;
      settings.EmailLogAttachment = this.BackupSettingsPage.notificationSettings.cbAttachLog.IsChecked.Value;

      // Retries, timeout and SMTP port are converted from the boxes' text with ToNullableInt32.
      // The remaining e-mail fields are copied straight from text, password and checkbox controls.
      settings.EmailRetries = this.BackupSettingsPage.notificationSettings.EmailSettings.tbRetries.ContentText.ToNullableInt32();
      settings.EmailTimeout = this.BackupSettingsPage.notificationSettings.EmailSettings.tbTimeout.ContentText.ToNullableInt32();
      settings.EmailSendCc = this.BackupSettingsPage.notificationSettings.EmailSettings.tbRecipientsCC.Text;
      settings.EmailSendFrom = this.BackupSettingsPage.notificationSettings.EmailSettings.tbEmailAddress.Text;
      settings.EmailSendName = this.BackupSettingsPage.notificationSettings.EmailSettings.tbName.Text;
      settings.EmailSendTo = this.BackupSettingsPage.notificationSettings.EmailSettings.tbRecipientsTo.Text;
      settings.EmailSMTPAuthenticate = this.BackupSettingsPage.notificationSettings.EmailSettings.cbRequiresAuthentication.IsChecked;
      settings.EmailSMTPHost = this.BackupSettingsPage.notificationSettings.EmailSettings.tbSMTPServerAddress.Text;
      settings.EmailSMTPPassword = this.BackupSettingsPage.notificationSettings.EmailSettings.tbPassword.Password;
      settings.EmailSMTPPort = this.BackupSettingsPage.notificationSettings.EmailSettings.tbSMTPServerPort.ContentText.ToNullableInt32();
      settings.EmailUseSsl = this.BackupSettingsPage.notificationSettings.EmailSettings.cbUseSSL.IsChecked;
      settings.EmailSMTPUserName = this.BackupSettingsPage.notificationSettings.EmailSettings.tbUsername.Text;

      var excludeFileAttributeViewModels = this.BackupSettingsPage.filterSettings.gvExcludeFiles.ItemsSource as ObservableCollection<ExcludeFileAttributeViewModel>;
      // Builds the exclude-attributes mask from three grid rows found by exact name: Read-Only
      // adds 1, Hidden adds 2 and System adds 4. For example, Read-Only and System give 5. First
      // throws if any of those rows is missing, and loading tests the same bits through the
      // ExcludeAttributes members.
      settings.ExcludeAttributes = (ExcludeAttributes)(((excludeFileAttributeViewModels.First(x => x.Name == "Read-Only").IsChecked) ? 1 : 0) | (excludeFileAttributeViewModels.First(x => x.Name == "Hidden").IsChecked ? 2 : 0) | (excludeFileAttributeViewModels.First(x => x.Name == "System").IsChecked ? 4 : 0));
      
      if (this.BackupSettingsPage.filterSettings.cbSizeTo.IsChecked.Value)
      {
        // The size limit is the entered number times the numeric Tag of the selected unit. For
        // example, 5 with a tag of 1024 stores 5120. A null number stays null, and an unticked
        // limit leaves FileSizeMax at the new object's default.
        long? fileSizeMax = this.BackupSettingsPage.filterSettings.tbSizeTo.Value.ToNullableLong();
        if (fileSizeMax != null)
        {
          fileSizeMax = fileSizeMax * long.Parse(((ComboBoxItem)this.BackupSettingsPage.filterSettings.cbbSizeTo.SelectedValue).Tag.ToString());
        }

        settings.FileSizeMax = fileSizeMax;
      }

      if (this.BackupSettingsPage.filterSettings.cbSizeFrom.IsChecked.Value)
      {
        long? fileSizeMin = this.BackupSettingsPage.filterSettings.tbSizeFrom.Value.ToNullableLong();
        if (fileSizeMin != null)
        {
          fileSizeMin = fileSizeMin * long.Parse(((ComboBoxItem)this.BackupSettingsPage.filterSettings.cbbSizeFrom.SelectedValue).Tag.ToString());
        }

        settings.FileSizeMin = fileSizeMin;
      }

      // A disabled wildcard stores an empty string rather than null. On load only a non-empty mask
      // ticks the checkbox again, so the two states round-trip.
      if (this.BackupSettingsPage.filterSettings.cbEnableExcludeWildcard.IsChecked.Value)
      {
        settings.ExcludeMask = this.BackupSettingsPage.filterSettings.tbExcludeWildcard.Text;
      }
      else
      {
        settings.ExcludeMask = string.Empty;
      }

      if (this.BackupSettingsPage.filterSettings.cbEnableIncludeWildcard.IsChecked.Value)
      {
        settings.IncludeMask = this.BackupSettingsPage.filterSettings.tbIncludeWildcard.Text;
      }
      else
      {
        settings.IncludeMask = string.Empty;
      }

      // The first checked notification radio button picks LogNotifyOption. If none is checked, the
      // field keeps the default of the new settings object; the log detail chain below works the
      // same way.
      if (this.BackupSettingsPage.notificationSettings.rbEmailAlways.IsChecked.Value)
      {
        settings.LogNotifyOption = LogNotifyOption.LogNotifyAlwaysNotify;
      }
      else if (this.BackupSettingsPage.notificationSettings.rbEmailOnErrors.IsChecked.Value)
      {
        settings.LogNotifyOption = LogNotifyOption.LogNotifyNotifyOnError;
      }
      else if (this.BackupSettingsPage.notificationSettings.rbEmailOnErrorsWarnings.IsChecked.Value)
      {
        settings.LogNotifyOption = LogNotifyOption.LogNotifyNotifyOnErrorAndWarning;
      }
      else if (this.BackupSettingsPage.notificationSettings.rbEmailOnMessagesErrorsWarnings.IsChecked.Value)
      {
        settings.LogNotifyOption = LogNotifyOption.LogNotifyNotifyOnAllMessages;
      }

      if (this.BackupSettingsPage.notificationSettings.rbDetail.IsChecked.Value)
      {
        settings.LogWriteOption = LogMode.LogModeWriteAll;
      }
      else if (this.BackupSettingsPage.notificationSettings.rbNone.IsChecked.Value)
      {
        settings.LogWriteOption = LogMode.LogModeDisabled;
      }
      else if (this.BackupSettingsPage.notificationSettings.rbSummary.IsChecked.Value)
      {
        settings.LogWriteOption = LogMode.LogModeWriteSummary;
      }

      settings.PrintLog = this.BackupSettingsPage.notificationSettings.cbPrintLog.IsChecked.Value;
      settings.RunAfter = this.BackupSettingsPage.customCommandsSettings.tbExecuteAfter.Text;
      settings.RunAsDomain = this.BackupSettingsPage.runAsSettings.tbDomainName.Text;
      settings.RunAsLoggedIn = this.BackupSettingsPage.runAsSettings.rbRunAsLoggedInUser.IsChecked.Value;
      settings.RunAsLoggedIn = !this.BackupSettingsPage.runAsSettings.rbRunAsSpecificUser.IsChecked.Value;
      settings.RunAsPassword = this.BackupSettingsPage.runAsSettings.tbPassword.Password;
      settings.RunAsUser = this.BackupSettingsPage.runAsSettings.tbRunAsUserName.Text;
      settings.RunBefore = this.BackupSettingsPage.customCommandsSettings.tbExecuteBefore.Text;

      // Network tab
      settings.NetworkCredentialsDomain = this.BackupSettingsPage.networkCredentialsSettings.tbDomainName.Text; 
      // Network credentials are copied from their own tab whether it is enabled or not, since the
      // tab's enablement only depends on the destination and backup type.
      settings.NetworkCredentialsUser = this.BackupSettingsPage.networkCredentialsSettings.tbUserName.Text; 
      settings.NetworkCredentialsPassword = this.BackupSettingsPage.networkCredentialsSettings.tbPassword.Password;

      // Only the first secret key box is read. PopulateControlsFromBackupPolicy fills both this
      // box and tbSecretKey2 with the stored key.
      settings.SecretKey = this.BackupSettingsPage.tbSecretKey.Password;
      
      // The virus action comes from the first checked radio button. With neither checked it keeps
      // the default, while VirusEnabled below is always copied from the checkbox.
      if (this.BackupSettingsPage.antiVirusSettings.rbDoNotProcessInfectedFile.IsChecked.Value)
      {
        settings.VirusAction = VirusInfectedFileAction.VirusActionStop;
      }
      else if (this.BackupSettingsPage.antiVirusSettings.rbProcessInfectedFile.IsChecked.Value)
      {
        settings.VirusAction = VirusInfectedFileAction.VirusActionContinue;
      }

      settings.VirusEnabled = this.BackupSettingsPage.antiVirusSettings.cbEnableVirusScanning.IsChecked.Value;
      // The schedule is built into a fresh object assigned through the property, which raises
      // notifications, and the same object becomes the policy's Schedule.
      this.BackupPolicySchedule = new BackupPolicySchedule();
      this.GetBackupPolicyFromSchedulePageControls(this.BackupPolicySchedule);
      backupPolicy.BasicData = basicData;
      backupPolicy.CustomSelection = customSelection;
      backupPolicy.Device = device;
      backupPolicy.Schedule = this.BackupPolicySchedule;
      backupPolicy.Selections = selections;
      // Settings are encrypted through PolicySettingEncryption before being attached, and the
      // returned object replaces the plain one. PopulateControlsFromBackupPolicy decrypts them
      // before reading, so both sides must use this helper.
      var encryptedSettings = PolicySettingEncryption.EncryptPolicySetting(settings);
      backupPolicy.Settings = encryptedSettings;

      if (this.PolicyId != null)
      {
        // In edit mode the stored policy id is written onto basic data, device, schedule (when
        // present) and settings. The selection entries already got it when they were created
        // above.
        backupPolicy.BasicData.PolicyId = this.PolicyId.Value;
        backupPolicy.Device.PolicyId = this.PolicyId.Value;
        if (backupPolicy.Schedule != null)
        {
          backupPolicy.Schedule.PolicyId = this.PolicyId.Value;
        }

        backupPolicy.Settings.PolicyId = this.PolicyId.Value;
      }

      return backupPolicy;
    }

    /// <summary>
    /// The get backup policy from schedule page controls.
    /// </summary>
    /// <param name="backupPolicySchedule">The backup policy schedule.</param>
    private void GetBackupPolicyFromSchedulePageControls(BackupPolicySchedule backupPolicySchedule)
    {
      // Maximum runtime is hours times 60 plus minutes. For example, 2 hours and 30 minutes give
      // 150. Both numeric boxes must hold a value because .Value is read directly; the cast to int
      // drops any fraction.
      backupPolicySchedule.MaximumRuntimeMinutes = (int)((this.BackupSchedulePage.tbMaximumRuntimeHours.Value.Value * 60) + this.BackupSchedulePage.tbMaximumRuntimeMinutes.Value.Value);

      if (this.BackupSchedulePage.NoScheduleRadioButton.IsChecked.Value)
      {
        // No schedule sets type NONE, puts the first run at SqlDateTime.MaxValue and resets the
        // runtime computed above to 0.
        backupPolicySchedule.ScheduleType = ScheduleType.SCHEDULE_TYPE_NONE;
        backupPolicySchedule.FirstRunDateTime = SqlDateTime.MaxValue;
        backupPolicySchedule.MaximumRuntimeMinutes = 0;
      }
      else if (this.BackupSchedulePage.OneTimeRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.ScheduleType = ScheduleType.SCHEDULE_TYPE_ONE_TIME;
      }
      else if (this.BackupSchedulePage.MinuteRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.ScheduleType = ScheduleType.SCHEDULE_TYPE_MINUTE;
      }
      else if (this.BackupSchedulePage.HourlyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.ScheduleType = ScheduleType.SCHEDULE_TYPE_HOUR;
      }
      else if (this.BackupSchedulePage.DailyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.ScheduleType = ScheduleType.SCHEDULE_TYPE_DAY;
      }
      else if (this.BackupSchedulePage.WeeklyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.ScheduleType = ScheduleType.SCHEDULE_TYPE_WEEK;
      }
      else if (this.BackupSchedulePage.MonthlyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.ScheduleType = ScheduleType.SCHEDULE_TYPE_MONTH;
      }

      // Fields that belong to other schedule types are nulled, so values left in hidden boxes are
      // not saved. Monthly keeps the day of month, cast to byte, and the month interval.
      if (this.BackupSchedulePage.MonthlyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.DayOfMonth = (byte)this.BackupSchedulePage.tbRepeatDayOfMonth.Value.Value;
        backupPolicySchedule.IntervalMonths = this.BackupSchedulePage.tbRepeatMonths.ContentText.ToNullableInt32();
      }
      else
      {
        backupPolicySchedule.DayOfMonth = null;
        backupPolicySchedule.IntervalMonths = null;
      }

      if (this.BackupSchedulePage.DailyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.IntervalDays = this.BackupSchedulePage.tbRepeatDays.ContentText.ToNullableInt32();

        // Days of the week are OR-ed together as flags, only for the Daily type. For example,
        // ticking Monday and Friday stores DayMonday | DayFriday, and
        // PopulateControlsFromBackupPolicy ticks each box whose flag bit is set.
        backupPolicySchedule.DaysOfWeek = 
          ((this.BackupSchedulePage.cbFriday.IsChecked.Value ? DaysOfWeek.DayFriday : 0) 
          | (this.BackupSchedulePage.cbMonday.IsChecked.Value ? DaysOfWeek.DayMonday : 0) 
          | (this.BackupSchedulePage.cbSaturday.IsChecked.Value ? DaysOfWeek.DaySaturday : 0) 
          | (this.BackupSchedulePage.cbSunday.IsChecked.Value ? DaysOfWeek.DaySunday : 0) 
          | (this.BackupSchedulePage.cbThursday.IsChecked.Value ? DaysOfWeek.DayThursday : 0) 
          | (this.BackupSchedulePage.cbTuesday.IsChecked.Value ? DaysOfWeek.DayTuesday : 0) 
          | (this.BackupSchedulePage.cbWednesday.IsChecked.Value ? DaysOfWeek.DayWednesday : 0));
      }
      else
      {
        backupPolicySchedule.IntervalDays = null;
        backupPolicySchedule.DaysOfWeek = null;
      }

      if (this.BackupSchedulePage.MinuteRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.IntervalMinutes = this.BackupSchedulePage.tbRepeatMinutes.ContentText.ToNullableInt32();
        backupPolicySchedule.IntervalSeconds = this.BackupSchedulePage.tbRepeateSeconds.ContentText.ToNullableInt32();
      }
      else
      {
        backupPolicySchedule.IntervalMinutes = null;
        backupPolicySchedule.IntervalSeconds = null;
      }

      if (this.BackupSchedulePage.HourlyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.IntervalHours = this.BackupSchedulePage.tbRepeatHours.ContentText.ToNullableInt32();
      }
      else
      {
        backupPolicySchedule.IntervalHours = null;
      }

      if (this.BackupSchedulePage.WeeklyRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.IntervalWeeks = this.BackupSchedulePage.tbRepeatWeeks.ContentText.ToNullableInt32();
      }
      else
      {
        backupPolicySchedule.IntervalWeeks = null;
      }

      // Timing applies to every type except NONE. A specific time stores the chosen date plus time
      // of day. A random time stores the window length in minutes and the date at the lower bound.
      // For example, a window from 01:00 to 03:30 stores 150 and a first run at 01:00.
      if (!this.BackupSchedulePage.NoScheduleRadioButton.IsChecked.Value)
      {
        backupPolicySchedule.Randomize = this.BackupSchedulePage.rbRandomTime.IsChecked.Value;
        if (this.BackupSchedulePage.rbSpecificTime.IsChecked.Value)
        {
          backupPolicySchedule.FirstRunDateTime = this.BackupSchedulePage.dpDate.SelectedDate.Value.Date.Add(this.BackupSchedulePage.tpTime.SelectedTime.Value);
        }
        else if (this.BackupSchedulePage.rbRandomTime.IsChecked.Value)
        {
          var randomizeRangeMinutes = (int)(this.BackupSchedulePage.tpRandomUpperBound.SelectedTime.Value.Subtract(this.BackupSchedulePage.tpRandomLowerBound.SelectedTime.Value)).TotalMinutes;
          backupPolicySchedule.RandomizeRangeMinutes = randomizeRangeMinutes;
          backupPolicySchedule.FirstRunDateTime = this.BackupSchedulePage.dpDate.SelectedDate.Value.Date.Add(this.BackupSchedulePage.tpRandomLowerBound.SelectedTime.Value);
        }
      }
    }

    /// <summary>
    /// The populate controls from backup policy.
    /// </summary>
    /// <param name="backupPolicy">
    /// The backup policy.
    /// </param>
    private void PopulateControlsFromBackupPolicy(BackupPolicy backupPolicy)
    {
      // A null policy from the service switches the wizard into read-only virtual machine mode and
      // re-enables the virtual machine radio button. In ViewOrEdit it also locks the backup name
      // and asks a BackupJobViewModel for the job details using the agent GUID and JobId, which
      // needs an agent context.
      if (backupPolicy == null)
      {
        this.BackupNamePage.rbVirtualMachine.IsEnabled = true;
        this.IsVirtualMachineBackupJobReadOnly = true;
        if (this.WizardAction == WizardAction.ViewOrEdit)
        {
          this.BackupSchedulePage.IsVirtualizationEnabled = true;
          this.BackupNamePage.tbBackupName.IsEnabled = false;
          var backupJobViewModel = new BackupJobViewModel(this, this.WizardAction);
          backupJobViewModel.GetJobDetails(this.AgentGroupViewModel.Agent.AgentGuid, this.JobId);
        }

        return;
      }

      // For a stored policy the virtual machine option is disabled. The policy's selection type
      // then decides which name page radio buttons are checked.
      this.BackupNamePage.rbVirtualMachine.IsEnabled = false;
      var basicData = backupPolicy.BasicData;

      this.BackupNamePage.tbBackupPolicyName.Text = basicData.PolicyName;
      this.BackupNamePage.tbBackupPolicyDescription.Text = basicData.PolicyDescription;

      // The four type flags come from PolicySelectionType. Both virtual machine types also check
      // the parent virtual machine radio button, and every check fires ToggleControlVisibility,
      // which rebuilds the page list.
      bool isFileSystemBackup = basicData.PolicySelectionType == (long)BackupPolicySelectionType.FileSystem;
      bool isImageBackup = basicData.PolicySelectionType == (long)BackupPolicySelectionType.DiskPartition;
      bool isVirtualMachineLevelSelected = basicData.PolicySelectionType == (long)BackupPolicySelectionType.VmFileLevel;
      bool isVirtualMachineReplicationOrInstantRecoverySelected = basicData.PolicySelectionType == (long)BackupPolicySelectionType.VmFileReplication;

      this.BackupNamePage.rbFileSystem.IsChecked = isFileSystemBackup;
      this.BackupNamePage.rbImage.IsChecked = isImageBackup;

      if (isVirtualMachineLevelSelected || isVirtualMachineReplicationOrInstantRecoverySelected)
      {
        this.BackupNamePage.rbVirtualMachine.IsChecked = true;
        this.BackupNamePage.rbFileLevelOrSFRB.IsChecked = isVirtualMachineLevelSelected;
        this.BackupNamePage.rbFileReplicationOrCopyOrClone.IsChecked = isVirtualMachineReplicationOrInstantRecoverySelected;
      }

      this.BackupSettingsPage.IsFileSystemBackup = isFileSystemBackup;
      this.BackupDestinationPage.IsFileSystemBackup = isFileSystemBackup;
      this.backupSourceAdvancedPage.IsFileSystemBackup = isFileSystemBackup;

      if (backupPolicy.Device != null)
      {
        this.BackupNamePage.tbBackupName.Text = backupPolicy.Device.SessionName;
        string backupPolicyDestination = backupPolicy.Device.DevicePath;
        // This is the reverse of the .nbd split made when saving. For a file-system backup to a
        // non-server, non-virtual-machine target with a media name, the media name and .nbd are
        // appended to the folder. For example, D:\Backups and Weekly give D:\Backups\Weekly.nbd.
        if (!PathHelper.IsBackupServerDestination(backupPolicyDestination) && isFileSystemBackup && !this.IsVirtualizationEnabled && !string.IsNullOrEmpty(backupPolicy.Device.MediaName))
        {
          if (!PathHelper.HasLastSlash(backupPolicyDestination))
          {
            backupPolicyDestination = backupPolicyDestination + "\\";
          }

          backupPolicyDestination = backupPolicyDestination + backupPolicy.Device.MediaName + ".nbd";
        }

        this.BackupDestinationPage.tbBackupDestination.Text = backupPolicyDestination;
      }

      // A stored custom selection picks the custom selection option. Otherwise manual selection is
      // picked, and the saved include and exclude entries are handed to the file browser as
      // previously checked items.
      if (backupPolicy.CustomSelection != null)
      {
        this.backupSourcePage.CustomSelectionRadioButton.IsChecked = true;
        this.backupSourcePage.CustomSelection = backupPolicy.CustomSelection;
      }
      else
      {
        this.backupSourcePage.LetMeSelectItemsManuallyRadioButton.IsChecked = true;
        this.backupSourceAdvancedPage.fileSystemBrowser.PreviouslyCheckedItems = backupPolicy.Selections;
      }

      if (backupPolicy.Settings != null)
      {
        // The settings are decrypted in place, replacing the encrypted object on the policy,
        // before any setting is read.
        backupPolicy.Settings = PolicySettingEncryption.DecryptPolicySettings(backupPolicy.Settings);

        if (backupPolicy.BasicData.PolicySelectionType == (long)BackupPolicySelectionType.DiskPartition)
        {
          this.BackupSettingsPage.spImageBackup.Visibility = Visibility.Visible;
        }

        // The backup mode item is found with First, which throws if no item's Content matches the
        // stored BackupType text. The same applies to write mode and media chunk, which are
        // matched on Tag text.
        this.BackupSettingsPage.cbBackupMode.SelectedItem = this.BackupSettingsPage.cbBackupMode.Items.First(x => (x as ComboBoxItem).Content.ToString() == backupPolicy.Settings.BackupType.ToString()) as ComboBoxItem;

        // A null image type clears the selection with index -1. Otherwise the item whose integer
        // Tag equals the stored value is selected.
        if (backupPolicy.Settings.DRImageType == null)
        {
          this.BackupSettingsPage.cbImageType.SelectedIndex = -1;
        }
        else
        {
          this.BackupSettingsPage.cbImageType.SelectedItem = this.BackupSettingsPage.cbImageType.Items.First(x => (int)(x as ComboBoxItem).Tag == backupPolicy.Settings.DRImageType.Value) as ComboBoxItem;
        }

        string imageFile = backupPolicy.Settings.DRBaseImageFilePath;
        this.BackupSettingsPage.tbBaseImageFilePath.Text = imageFile ?? string.Empty;

        this.BackupSettingsPage.cbBackupACL.IsChecked = backupPolicy.Settings.BackupACL;
        this.BackupSettingsPage.cbUseSoftwareCompression.IsChecked = backupPolicy.Settings.BackupCompressFiles;
        this.BackupSettingsPage.cbEnableDriveLetterManagement.IsChecked = backupPolicy.Settings.BackupDeviceDLMEnable;
        this.BackupSettingsPage.cbEjectMedia.IsChecked = backupPolicy.Settings.BackupEjectMedia;
        this.BackupSettingsPage.cbEnableOpenFileBackup.IsChecked = backupPolicy.Settings.BackupEnableVSS;
        this.BackupSettingsPage.cbEncryptFiles.IsChecked = backupPolicy.Settings.BackupEncryptFiles;

        // The encryption type item is reselected only when encryption is on, by comparing each
        // Tag's text with the stored EncryptionType name.
        if (backupPolicy.Settings.BackupEncryptFiles && this.BackupSettingsPage.cbEncryptionType != null)
        {
          string encryptionType = backupPolicy.Settings.EncryptionType.ToString();
          this.BackupSettingsPage.cbEncryptionType.SelectedItem = this.BackupSettingsPage.cbEncryptionType.Items.First(x => (x as ComboBoxItem).Tag.ToString().Equals(encryptionType)) as ComboBoxItem;
        }

        this.BackupSettingsPage.cbBackupDatabaseInFullMode.IsChecked = backupPolicy.Settings.BackupForceDatabaseFull;

        // A single agent that lacks the empty-folders setting always shows the box checked. In
        // every other case the stored value is shown.
        this.BackupSettingsPage.cbBackupEmptyFolders.IsChecked = 
          ((this.AgentGroupViewModel != null) && (this.AgentGroupViewModel.IsAgent) && (!this.AgentGroupViewModel.Agent.SupportsBackupRestoreEmptyFoldersSetting))
          || backupPolicy.Settings.BackupEmptyFolders;

        this.BackupSettingsPage.cbVerifyDataAfterBackup.IsChecked = backupPolicy.Settings.BackupVerify;
        this.BackupSettingsPage.cbWriteMode.SelectedItem = this.BackupSettingsPage.cbWriteMode.Items.First(x => (x as ComboBoxItem).Tag.ToString() == backupPolicy.Settings.BackupWriteMode.ToString()) as ComboBoxItem;
        this.BackupSettingsPage.cbMediaChunk.SelectedItem = this.BackupSettingsPage.cbMediaChunk.Items.First(x => (x as ComboBoxItem).Tag.ToString() == backupPolicy.Settings.ChunkSize.ToString()) as ComboBoxItem;
        
        this.BackupSettingsPage.filterSettings.cbAccessedTo.IsChecked = backupPolicy.Settings.DateAccessedEnd.HasValue;
        if (backupPolicy.Settings.DateAccessedEnd.HasValue)
        {
          this.BackupSettingsPage.filterSettings.dpAccessedTo.SelectedValue = backupPolicy.Settings.DateAccessedEnd;
        }

        this.BackupSettingsPage.filterSettings.cbAccessedFrom.IsChecked = backupPolicy.Settings.DateAccessedStart.HasValue;
        if (backupPolicy.Settings.DateAccessedStart.HasValue)
        {
          this.BackupSettingsPage.filterSettings.dpAccessedFrom.SelectedValue = backupPolicy.Settings.DateAccessedStart;
        }

        this.BackupSettingsPage.filterSettings.cbCreatedTo.IsChecked = backupPolicy.Settings.DateCreatedEnd.HasValue;
        if (backupPolicy.Settings.DateCreatedEnd.HasValue)
        {
          this.BackupSettingsPage.filterSettings.dpCreatedTo.SelectedValue = backupPolicy.Settings.DateCreatedEnd;
        }

        this.BackupSettingsPage.filterSettings.cbCreatedFrom.IsChecked = backupPolicy.Settings.DateCreatedStart.HasValue;
        if (backupPolicy.Settings.DateCreatedStart.HasValue)
        {
          this.BackupSettingsPage.filterSettings.dpCreatedFrom.SelectedValue = backupPolicy.Settings.DateCreatedStart;
        }

        this.BackupSettingsPage.filterSettings.cbModifiedTo.IsChecked = backupPolicy.Settings.DateModifiedEnd.HasValue;
        if (backupPolicy.Settings.DateModifiedEnd.HasValue)
        {
          this.BackupSettingsPage.filterSettings.dpModifiedTo.SelectedValue = backupPolicy.Settings.DateModifiedEnd;
        }

        this.BackupSettingsPage.filterSettings.cbModifiedFrom.IsChecked = backupPolicy.Settings.DateModifiedStart.HasValue;
        if (backupPolicy.Settings.DateModifiedStart.HasValue)
        {
          this.BackupSettingsPage.filterSettings.dpModifiedFrom.SelectedValue = backupPolicy.Settings.DateModifiedStart;
        }

        this.BackupSettingsPage.notificationSettings.cbEmailLog.IsChecked = backupPolicy.Settings.EmailLog;
        this.BackupSettingsPage.notificationSettings.cbAttachLog.IsChecked = backupPolicy.Settings.EmailLogAttachment;
        // Retries and timeout are written as doubles, or null when not stored. The port is read
        // with .Value, so a stored policy is expected to carry an SMTP port.
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbRetries.Value = backupPolicy.Settings.EmailRetries == null ? (double?)null : (double)backupPolicy.Settings.EmailRetries.GetValueOrDefault();
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbTimeout.Value = backupPolicy.Settings.EmailTimeout == null ? (double?)null : (double)backupPolicy.Settings.EmailTimeout.GetValueOrDefault();
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbRecipientsCC.Text = backupPolicy.Settings.EmailSendCc;
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbEmailAddress.Text = backupPolicy.Settings.EmailSendFrom;
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbName.Text = backupPolicy.Settings.EmailSendName;
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbRecipientsTo.Text = backupPolicy.Settings.EmailSendTo;
        this.BackupSettingsPage.notificationSettings.EmailSettings.cbRequiresAuthentication.IsChecked = backupPolicy.Settings.EmailSMTPAuthenticate;
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbSMTPServerAddress.Text = backupPolicy.Settings.EmailSMTPHost;
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbPassword.Password = backupPolicy.Settings.EmailSMTPPassword;
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbSMTPServerPort.Value = backupPolicy.Settings.EmailSMTPPort.Value;
        this.BackupSettingsPage.notificationSettings.EmailSettings.cbUseSSL.IsChecked = backupPolicy.Settings.EmailUseSsl;
        this.BackupSettingsPage.notificationSettings.EmailSettings.tbUsername.Text = backupPolicy.Settings.EmailSMTPUserName;

        if (backupPolicy.Settings.ExcludeAttributes != null)
        {
          // Each of the Hidden, ReadOnly and System bits is tested in the stored mask, and the
          // result is written to the grid row with the matching name. This only happens when the
          // mask is non-null; otherwise the rows keep their current state.
          bool s = ((int)backupPolicy.Settings.ExcludeAttributes.Value & (int)ExcludeAttributes.Hidden) == (int)ExcludeAttributes.Hidden;
          bool r = ((int)backupPolicy.Settings.ExcludeAttributes.Value & (int)ExcludeAttributes.ReadOnly) == (int)ExcludeAttributes.ReadOnly;
          bool a = ((int)backupPolicy.Settings.ExcludeAttributes.Value & (int)ExcludeAttributes.System) == (int)ExcludeAttributes.System;

          var excludeFileAttributeViewModels = this.BackupSettingsPage.filterSettings.gvExcludeFiles.ItemsSource as ObservableCollection<ExcludeFileAttributeViewModel>;
          excludeFileAttributeViewModels.First(x => x.Name == "Read-Only").IsChecked = r;
          excludeFileAttributeViewModels.First(x => x.Name == "Hidden").IsChecked = s;
          excludeFileAttributeViewModels.First(x => x.Name == "System").IsChecked = a;
        }

        if (backupPolicy.Settings.FileSizeMin != null)
        {
          this.BackupSettingsPage.filterSettings.cbSizeFrom.IsChecked = true;
          // The number box receives the stored byte total as it is. A unit item is selected only
          // when its Tag text equals that total, and otherwise the unit combo keeps its current
          // selection.
          this.BackupSettingsPage.filterSettings.tbSizeFrom.Value = (double)backupPolicy.Settings.FileSizeMin.Value;
          var size = backupPolicy.Settings.FileSizeMin.Value.ToString(CultureInfo.InvariantCulture);
          var item = this.BackupSettingsPage.filterSettings.cbbSizeFrom.Items.FirstOrDefault(x => (x as ComboBoxItem).Tag.ToString() == size) as ComboBoxItem;
          if (item != null)
          {
            this.BackupSettingsPage.filterSettings.cbbSizeFrom.SelectedItem = item;
          }
        }

        if (backupPolicy.Settings.FileSizeMax != null)
        {
          this.BackupSettingsPage.filterSettings.cbSizeTo.IsChecked = true;
          this.BackupSettingsPage.filterSettings.tbSizeTo.Value = (double)backupPolicy.Settings.FileSizeMax.Value;
          var size = backupPolicy.Settings.FileSizeMax.Value.ToString();
          var item = this.BackupSettingsPage.filterSettings.cbbSizeTo.Items.FirstOrDefault(x => (x as ComboBoxItem).Tag.ToString() == size) as ComboBoxItem;
          if (item != null)
          {
            this.BackupSettingsPage.filterSettings.cbbSizeTo.SelectedItem = item;
          }
        }

        // Only a non-empty mask ticks and enables the wildcard box. An empty mask leaves the
        // filter controls as they were.
        if (!string.IsNullOrEmpty(backupPolicy.Settings.ExcludeMask))
        {
          this.BackupSettingsPage.filterSettings.cbEnableExcludeWildcard.IsChecked = true;
          this.BackupSettingsPage.filterSettings.tbExcludeWildcard.IsEnabled = true;
          this.BackupSettingsPage.filterSettings.tbExcludeWildcard.Text = backupPolicy.Settings.ExcludeMask;
        }

        if (!string.IsNullOrEmpty(backupPolicy.Settings.IncludeMask))
        {
          this.BackupSettingsPage.filterSettings.cbEnableIncludeWildcard.IsChecked = true;
          this.BackupSettingsPage.filterSettings.tbIncludeWildcard.IsEnabled = true;
          this.BackupSettingsPage.filterSettings.tbIncludeWildcard.Text = backupPolicy.Settings.IncludeMask;
        }

        // Each radio button is set by an equality test, so the one matching the stored option is
        // checked and the others are cleared. A value that matches none leaves them all cleared.
        this.BackupSettingsPage.notificationSettings.rbEmailAlways.IsChecked = backupPolicy.Settings.LogNotifyOption == LogNotifyOption.LogNotifyAlwaysNotify;
        this.BackupSettingsPage.notificationSettings.rbEmailOnErrors.IsChecked = backupPolicy.Settings.LogNotifyOption == LogNotifyOption.LogNotifyNotifyOnError;
        this.BackupSettingsPage.notificationSettings.rbEmailOnErrorsWarnings.IsChecked = backupPolicy.Settings.LogNotifyOption == LogNotifyOption.LogNotifyNotifyOnErrorAndWarning;
        this.BackupSettingsPage.notificationSettings.rbEmailOnMessagesErrorsWarnings.IsChecked = backupPolicy.Settings.LogNotifyOption == LogNotifyOption.LogNotifyNotifyOnAllMessages;
        this.BackupSettingsPage.notificationSettings.rbDetail.IsChecked = backupPolicy.Settings.LogWriteOption == LogMode.LogModeWriteAll;
        this.BackupSettingsPage.notificationSettings.rbNone.IsChecked = backupPolicy.Settings.LogWriteOption == LogMode.LogModeDisabled;
        this.BackupSettingsPage.notificationSettings.rbSummary.IsChecked = backupPolicy.Settings.LogWriteOption == LogMode.LogModeWriteSummary;
        this.BackupSettingsPage.notificationSettings.cbPrintLog.IsChecked = backupPolicy.Settings.PrintLog;
        this.BackupSettingsPage.customCommandsSettings.tbExecuteAfter.Text = backupPolicy.Settings.RunAfter;
        this.BackupSettingsPage.runAsSettings.tbDomainName.Text = backupPolicy.Settings.RunAsDomain;
        this.BackupSettingsPage.runAsSettings.rbRunAsLoggedInUser.IsChecked = backupPolicy.Settings.RunAsLoggedIn;
        this.BackupSettingsPage.runAsSettings.rbRunAsSpecificUser.IsChecked = !backupPolicy.Settings.RunAsLoggedIn;
        this.BackupSettingsPage.runAsSettings.tbPassword.Password = backupPolicy.Settings.RunAsPassword;
        this.BackupSettingsPage.runAsSettings.tbRunAsUserName.Text = backupPolicy.Settings.RunAsUser;

        // Network tab
        this.BackupSettingsPage.networkCredentialsSettings.tbDomainName.Text = backupPolicy.Settings.NetworkCredentialsDomain;
        this.BackupSettingsPage.networkCredentialsSettings.tbUserName.Text = backupPolicy.Settings.NetworkCredentialsUser;
        this.BackupSettingsPage.networkCredentialsSettings.tbPassword.Password = backupPolicy.Settings.NetworkCredentialsPassword;

        this.BackupSettingsPage.customCommandsSettings.tbExecuteBefore.Text = backupPolicy.Settings.RunBefore;
        this.BackupSettingsPage.tbSecretKey.Password = backupPolicy.Settings.SecretKey;
        this.BackupSettingsPage.tbSecretKey2.Password = backupPolicy.Settings.SecretKey;
        this.BackupSettingsPage.antiVirusSettings.rbDoNotProcessInfectedFile.IsChecked = backupPolicy.Settings.VirusAction == VirusInfectedFileAction.VirusActionStop;
        this.BackupSettingsPage.antiVirusSettings.rbProcessInfectedFile.IsChecked = backupPolicy.Settings.VirusAction == VirusInfectedFileAction.VirusActionContinue;
        this.BackupSettingsPage.antiVirusSettings.cbEnableVirusScanning.IsChecked = backupPolicy.Settings.VirusEnabled;
      }

      // A missing schedule selects no schedule and leaves the other schedule controls untouched.
      if (backupPolicy.Schedule == null)
      {
        this.BackupSchedulePage.NoScheduleRadioButton.IsChecked = true;
      }
      else
      {
        this.BackupSchedulePage.NoScheduleRadioButton.IsChecked = backupPolicy.Schedule.ScheduleType == ScheduleType.SCHEDULE_TYPE_NONE;
        this.BackupSchedulePage.OneTimeRadioButton.IsChecked = backupPolicy.Schedule.ScheduleType == ScheduleType.SCHEDULE_TYPE_ONE_TIME;
        this.BackupSchedulePage.MinuteRadioButton.IsChecked = backupPolicy.Schedule.ScheduleType == ScheduleType.SCHEDULE_TYPE_MINUTE;
        this.BackupSchedulePage.HourlyRadioButton.IsChecked = backupPolicy.Schedule.ScheduleType == ScheduleType.SCHEDULE_TYPE_HOUR;
        this.BackupSchedulePage.DailyRadioButton.IsChecked = backupPolicy.Schedule.ScheduleType == ScheduleType.SCHEDULE_TYPE_DAY;
        this.BackupSchedulePage.WeeklyRadioButton.IsChecked = backupPolicy.Schedule.ScheduleType == ScheduleType.SCHEDULE_TYPE_WEEK;
        this.BackupSchedulePage.MonthlyRadioButton.IsChecked = backupPolicy.Schedule.ScheduleType == ScheduleType.SCHEDULE_TYPE_MONTH;

        // The date picker takes only the date part of the first run; the time part goes to either
        // the specific-time picker or the lower bound of the random window below.
        this.BackupSchedulePage.dpDate.SelectedDate = backupPolicy.Schedule.FirstRunDateTime.Date;

        if (backupPolicy.Schedule.DayOfMonth != null)
        {
          this.BackupSchedulePage.tbRepeatDayOfMonth.Value = (double)backupPolicy.Schedule.DayOfMonth.Value;
        }

        if (backupPolicy.Schedule.IntervalDays != null)
        {
          this.BackupSchedulePage.tbRepeatDays.Value = (double)backupPolicy.Schedule.IntervalDays.Value;
        }

        if (backupPolicy.Schedule.IntervalSeconds != null) 
        {
          this.BackupSchedulePage.tbRepeateSeconds.Value = (double)backupPolicy.Schedule.IntervalSeconds.Value;
        }

        if (backupPolicy.Schedule.IntervalHours != null)
        {
          this.BackupSchedulePage.tbRepeatHours.Value = (double)backupPolicy.Schedule.IntervalHours.Value;
        }

        if (backupPolicy.Schedule.IntervalMinutes != null)
        {
          this.BackupSchedulePage.tbRepeatMinutes.Value = (double)backupPolicy.Schedule.IntervalMinutes.Value;
        }

        if (backupPolicy.Schedule.IntervalMonths != null)
        {
          this.BackupSchedulePage.tbRepeatMonths.Value = (double)backupPolicy.Schedule.IntervalMonths.Value;
        }

        if (backupPolicy.Schedule.IntervalWeeks != null)
        {
          this.BackupSchedulePage.tbRepeatWeeks.Value = (double)backupPolicy.Schedule.IntervalWeeks.Value;
        }

        this.BackupSchedulePage.rbSpecificTime.IsChecked = !backupPolicy.Schedule.Randomize;
        this.BackupSchedulePage.rbRandomTime.IsChecked = backupPolicy.Schedule.Randomize;
        // For a random window, the lower bound is the first run and the upper bound is the first
        // run plus the range. For example, 01:00 plus 150 minutes gives 03:30. This reverses what
        // the schedule reader stores.
        if (backupPolicy.Schedule.Randomize && backupPolicy.Schedule.RandomizeRangeMinutes != null)
        {
          this.BackupSchedulePage.tpRandomLowerBound.SelectedValue = backupPolicy.Schedule.FirstRunDateTime;
          var result = backupPolicy.Schedule.FirstRunDateTime.AddMinutes(backupPolicy.Schedule.RandomizeRangeMinutes.Value);
          this.BackupSchedulePage.tpRandomUpperBound.SelectedTime = result.TimeOfDay;
        }
        else
        {
          this.BackupSchedulePage.tpTime.SelectedTime = backupPolicy.Schedule.FirstRunDateTime.TimeOfDay;
        }

        this.BackupSchedulePage.rbRandomTime.IsChecked = backupPolicy.Schedule.Randomize;
        this.BackupSchedulePage.rbSpecificTime.IsChecked = !backupPolicy.Schedule.Randomize;
        if (backupPolicy.Schedule.DaysOfWeek != null)
        {
          var daysOfWeek = backupPolicy.Schedule.DaysOfWeek.Value;
          this.BackupSchedulePage.cbFriday.IsChecked = (daysOfWeek & DaysOfWeek.DayFriday) == DaysOfWeek.DayFriday;
          this.BackupSchedulePage.cbMonday.IsChecked = (daysOfWeek & DaysOfWeek.DayMonday) == DaysOfWeek.DayMonday;
          this.BackupSchedulePage.cbSaturday.IsChecked = (daysOfWeek & DaysOfWeek.DaySaturday) == DaysOfWeek.DaySaturday;
          this.BackupSchedulePage.cbSunday.IsChecked = (daysOfWeek & DaysOfWeek.DaySunday) == DaysOfWeek.DaySunday;
          this.BackupSchedulePage.cbThursday.IsChecked = (daysOfWeek & DaysOfWeek.DayThursday) == DaysOfWeek.DayThursday;
          this.BackupSchedulePage.cbTuesday.IsChecked = (daysOfWeek & DaysOfWeek.DayTuesday) == DaysOfWeek.DayTuesday;
          this.BackupSchedulePage.cbWednesday.IsChecked = (daysOfWeek & DaysOfWeek.DayWednesday) == DaysOfWeek.DayWednesday;
        }

        // The stored runtime is split back into hours and minutes with integer division and
        // remainder. For example, 150 gives 2 hours and 30 minutes, the reverse of the sum made
        // when saving.
        this.BackupSchedulePage.tbMaximumRuntimeHours.Value = backupPolicy.Schedule.MaximumRuntimeMinutes / 60; 
        this.BackupSchedulePage.tbMaximumRuntimeMinutes.Value = backupPolicy.Schedule.MaximumRuntimeMinutes % 60; 
      }
    }

    /// <summary>
    /// The update log creation options.
    /// </summary>
    private void UpdateLogCreationOptions()
    {
      // Only a single agent is checked. When its backup client version is 15.0 or higher, detailed
      // logging is forced on and the log creation group is disabled.
      if (this.AgentGroupViewModel == null || this.AgentGroupViewModel.IsGroup)
      {
        return;
      }

      if (this.AgentGroupViewModel.Agent.GetBackupClientVersionNumber() >= new Version(15, 0))
      {
        this.BackupSettingsPage.notificationSettings.rbDetail.IsChecked = true;
        this.BackupSettingsPage.notificationSettings.grpLogCreationOptions.IsEnabled = false;
      }
    }

    /// <summary>
    /// The update backup mode options.
    /// </summary>
    private void UpdateBackupModeOptions()
    {
      // For a single agent with backup client version 15.0 or higher, the database full-mode
      // checkbox is hidden. Groups and the no-context case keep it.
      if (this.AgentGroupViewModel == null || this.AgentGroupViewModel.IsGroup)
      {
        return;
      }

      if (this.AgentGroupViewModel.Agent.GetBackupClientVersionNumber() >= new Version(15, 0))
      {
        this.BackupSettingsPage.cbBackupDatabaseInFullMode.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// Called when [image radio button checked].
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.
    /// </param>
    private void OnImageRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      // Each of the three Checked handlers only calls ToggleControlVisibility, so any change of
      // backup type rebuilds the page list and settings state.
      this.ToggleControlVisibility();
    }

    /// <summary>
    /// The on file system radio button checked.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void OnFileSystemRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      this.ToggleControlVisibility();
    }

    /// <summary>
    /// The on virtual machine radio button checked.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void OnVirtualMachineRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      this.ToggleControlVisibility();
    }

    /// <summary>
    /// The toggle control visibility.
    /// </summary>
    private void ToggleControlVisibility()
    {
      // The current selection type is pushed to the source page, and the file-system flag derived
      // from it drives every visibility and enablement change below.
      this.backupSourcePage.CustomSelectionType = this.GetPolicySelectionType();

      bool isFileSystemBackup = this.backupSourcePage.CustomSelectionType == (int)BackupPolicySelectionType.FileSystem;
      if (this.BackupSettingsPage != null)
      {
        // For new policies only, verify-after-backup is checked for file-system backups and
        // cleared for the others. In edit mode the loaded value is kept.
        if (this.PolicyId == null)
        {
          this.BackupSettingsPage.cbVerifyDataAfterBackup.IsChecked = isFileSystemBackup;
        }

        this.BackupSettingsPage.cbiSnapshot.Visibility = isFileSystemBackup ? Visibility.Visible : Visibility.Collapsed;
        // Differential and incremental items follow the backup type only with no context or a
        // GroupViewModel context. For other contexts they are left as they are.
        if (this.AgentGroupViewModel == null || this.AgentGroupViewModel is GroupViewModel)
        {
          this.BackupSettingsPage.cbiDifferential.IsEnabled = isFileSystemBackup;
          this.BackupSettingsPage.cbiIncremental.IsEnabled = isFileSystemBackup;
        }

        // Image and file-system panels swap visibility. The filters, antivirus and network
        // credentials tabs are enabled only for file-system backups.
        this.BackupSettingsPage.spImageBackup.Visibility = isFileSystemBackup ? Visibility.Collapsed : Visibility.Visible;
        this.BackupSettingsPage.spFileSystemBackup.Visibility = isFileSystemBackup ? Visibility.Visible : Visibility.Collapsed;

        this.BackupSettingsPage.filtersTab.IsEnabled = isFileSystemBackup;
        this.BackupSettingsPage.antiVirusTab.IsEnabled = isFileSystemBackup; 
        this.BackupSettingsPage.networkCredentialsTab.IsEnabled = isFileSystemBackup; 

        this.BackupSettingsPage.IsFileSystemBackup = isFileSystemBackup;
      }

      this.BackupDestinationPage.IsFileSystemBackup = isFileSystemBackup;
      this.backupSourceAdvancedPage.IsFileSystemBackup = isFileSystemBackup;
      // The source browser lists folders for file-system backups and partitions or volumes
      // otherwise.
      this.backupSourceAdvancedPage.fileSystemBrowser.FolderBrowser.ViewModel.BrowserType = isFileSystemBackup ? BrowserTypes.Folder : BrowserTypes.PartitionsOrVolumes;

      if (this.backupSourcePage.CustomSelectionType == (int)BackupPolicySelectionType.VmFileLevel || this.backupSourcePage.CustomSelectionType == (int)BackupPolicySelectionType.VmFileReplication)
      {
        // The virtual machine sequence is built only when the user can view the context. Otherwise
        // control falls through to the default six-page list. The agent GUID becomes AgentId for
        // every virtual machine page and hypervisor query.
        if (this.AgentGroupViewModel.CanView)
        {
          this.AgentId = this.AgentGroupViewModel.Agent.AgentGuid;
          this.BackupSourceHypervisorsPage = new Hypervisors();
          // The hypervisor view model is queried for this agent. Its wizard action is ViewOrEdit
          // when a single agent is editing a stored policy and Add otherwise, and it inherits the
          // context's edit permission.
          var backupSourceHypervisorsViewModel = new HypervisorsViewModel(this.AgentId, new ManagementServiceClientFactory());
          backupSourceHypervisorsViewModel.GetHypervisors(this.AgentId, false, false);
          backupSourceHypervisorsViewModel.WizardAction = this.AgentGroupViewModel != null && this.AgentGroupViewModel.IsAgent && this.PolicyId != null ? WizardAction.ViewOrEdit : WizardAction.Add;
          backupSourceHypervisorsViewModel.CanEdit = this.AgentGroupViewModel.CanEdit;
          this.BackupSourceHypervisorsPage = new Hypervisors(this.AgentId, backupSourceHypervisorsViewModel);
          backupSourceHypervisorsViewModel.HyperVisorView = this.BackupSourceHypervisorsPage;
          this.BackupSourceHypervisorsPage.ValidateCompleted += this.ValidateCompleted;
          this.VirtualMachinesPage = new VirtualMachines(this.BackupNamePage.rbFileReplicationOrCopyOrClone.IsChecked.Value);
          this.VirtualMachinesPage.ValidateCompleted += this.ValidateCompleted;
          this.VmwareVirtualMachinesDestinationPage = new VMwareVirtualMachinesDestination(this.AgentId);
          this.VmwareVirtualMachinesDestinationPage.ValidateCompleted += this.ValidateCompleted;
          // The same Hypervisors control serves both the source step (index 1) and the destination
          // step (index 4). ShowWizardStep flips its source and destination flags and header
          // depending on where the wizard is.
          this.BackupDestinationHypervisorsPage = this.BackupSourceHypervisorsPage;

          // The eight-page virtual machine list. Previous and ShowWizardStep use fixed positions
          // in it, so changing the order requires matching changes to their index checks and
          // skips.
          this.pages = new List<UIElement>
          {
            this.BackupNamePage,
            this.BackupSourceHypervisorsPage,
            this.VirtualMachinesPage,
            this.BackupDestinationPage,
            this.BackupDestinationHypervisorsPage,
            this.VmwareVirtualMachinesDestinationPage,
            this.BackupSettingsPage,
            this.BackupSchedulePage 
          };

          if (this.backupSourcePage.CustomSelectionType == (int)BackupPolicySelectionType.VmFileReplication ||
              this.backupSourcePage.CustomSelectionType == (int)BackupPolicySelectionType.VmFileLevel)
          {
            // The notification, filters and general tabs of the settings page are disabled for
            // both virtual machine types.
            this.BackupSettingsPage.notificationTab.IsEnabled = false;
            this.BackupSettingsPage.filtersTab.IsEnabled = false;
            this.BackupSettingsPage.generalTab.IsEnabled = false;
          }

          // Index is not reset when the list changes. ShowWizardStep steps it back if it is now
          // beyond the end, and the early return keeps LoadDefaultPages from replacing the virtual
          // machine list.
          this.ShowWizardStep();
          return;
        }
      }

      this.LoadDefaultPages();
      this.ShowWizardStep();
    }

    /// <summary>
    /// The load default pages.
    /// </summary>
    private void LoadDefaultPages()
    {
      // The default order is 0 name, 1 source, 2 advanced, 3 destination, 4 settings, 5 schedule.
      // The skip over the advanced page in both directions relies on it sitting between source and
      // destination.
      this.pages = new List<UIElement>
      {
        this.BackupNamePage,
        this.backupSourcePage,
        this.backupSourceAdvancedPage,
        this.BackupDestinationPage,
        this.BackupSettingsPage,
        this.BackupSchedulePage 
      };
    }

    /// <summary>
    /// The show wizard step.
    /// </summary>
    private void ShowWizardStep()
    {
      // An Index of -1 shows nothing. An Index at or beyond the list length, for example 6 after a
      // switch back to six pages, is moved back by one to 5, the schedule page.
      if (this.Index == -1)
      {
        return;
      }

      if (this.Index >= this.pages.Count)
      {
        this.Index--;
      }

      UIElement activePage = this.pages[this.Index];
      this.PreviousButtonContent = "< Previous";
      // Virtualization state is derived again from the name page on every step and pushed to the
      // destination page and IsVirtualizationEnabled, so every later branch sees the current radio
      // button choice.
      this.BackupDestinationPage.IsVirtualizationEnabled = this.BackupNamePage.rbVirtualMachine.IsChecked.Value;
      this.IsVirtualizationEnabled = this.BackupDestinationPage.IsVirtualizationEnabled;

      bool isBusy;
      if (this.IsVirtualizationEnabled)
      {
        // In virtual machine mode the single-file-restorable, replication and read-only flags are
        // copied to the schedule and hypervisor pages on every step, so pages built earlier follow
        // later radio button changes.
        this.BackupSchedulePage.IsVirtualizationEnabled = true;
        this.IsSfrbEnabled = this.BackupNamePage.rbFileLevelOrSFRB.IsChecked.Value;
        this.BackupSchedulePage.IsSfrbEnabled = this.IsSfrbEnabled;
        this.BackupSchedulePage.IsReadOnly = this.IsVirtualMachineBackupJobReadOnly;
        this.isReplicationEnabled = this.BackupNamePage.rbFileReplicationOrCopyOrClone.IsChecked.Value;
        this.BackupSourceHypervisorsPage.IsReplicationEnabled = this.isReplicationEnabled;

        if (activePage is BackupSettings)
        {
          // isSettingsPage is set once the settings page is reached and is not cleared in this
          // class. It stops the destination hypervisor selection from being reset when the user
          // comes back to the destination step.
          this.isSettingsPage = true;
          if (this.isReplicationEnabled)
          {
            this.BackupSettingsPage.replicationTab.IsSelected = true;
          }

          this.BackupSchedulePage.spMaximumRuntime.Visibility = Visibility.Collapsed;
        }

        // At index 1 the shared hypervisor page works in source mode and reselects the source
        // hypervisor chosen earlier. In read-only mode it takes the hypervisor id from the stored
        // job's source, filters the grid to it and locks the grid and the add-host button.
        if (activePage is Hypervisors && this.Index == 1)
        {
          this.BackupSourceHypervisorsPage.SourceHypervisor = true;
          this.BackupSourceHypervisorsPage.DestinationHypervisor = false;
          this.BackupSourceHypervisorsPage.UpdateHeader(this.isReplicationEnabled);
          if (this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.SourceHypervisor != null)
          {
            this.IsSourceHyperVSelected = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.SourceHypervisor.IsHyperV;
            this.BackupSourceHypervisorsPage.gvHyperVisorHosts.SelectedItem = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.SourceHypervisor;
          }

          if (this.IsVirtualMachineBackupJobReadOnly)
          {
            var virtualMachineReplicationBackupJob = this.VirtualMachineReplicationBackupJob;
            var virtualMachineFileLevelBackupJob = this.VirtualMachineFileLevelBackupJob;
            if (virtualMachineReplicationBackupJob != null)
            {
              this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.HypervisorId = virtualMachineReplicationBackupJob.Source.HypervisorId;
            }

            if (virtualMachineFileLevelBackupJob != null)
            {
              this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.HypervisorId = virtualMachineFileLevelBackupJob.Source.HypervisorId;
            }

            if (this.IsVirtualMachineBackupJobReadOnly)
            {
              this.BackupSourceHypervisorsPage.ReFilterHypervisors(this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.HypervisorId);
            }

            this.BackupSourceHypervisorsPage.gvHyperVisorHosts.IsEnabled = false;
            this.BackupSourceHypervisorsPage.btnAddVirtualMachineHost.IsEnabled = false;
          }
        }
        else if (activePage is BackupDestination && this.Index == 3)
        {
          // When index 3 (the destination page) becomes active, the shared hypervisor page is
          // switched to destination mode in advance. Its selection is reset unless the settings
          // page has already been seen. NAS targets are allowed only for single-file-restorable
          // jobs.
          this.BackupSourceHypervisorsPage.SourceHypervisor = false;
          this.BackupSourceHypervisorsPage.DestinationHypervisor = true;
          this.BackupSourceHypervisorsPage.UpdateHeader(this.isReplicationEnabled);
          if (!this.isSettingsPage)
          {
            this.BackupSourceHypervisorsPage.ResetSelectedHyperVisor();
          }

          if (this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.DestinationHypervisor != null)
          {
            this.IsDestinationHyperVSelected = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.DestinationHypervisor.IsHyperV;
            this.BackupSourceHypervisorsPage.gvHyperVisorHosts.SelectedItem = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.DestinationHypervisor;
          }

          this.BackupDestinationPage.IsNasEligible = this.IsVirtualizationEnabled && this.IsSfrbEnabled;
          this.BackupDestinationPage.IsVirtualMachineBackupJobReadOnly = this.IsVirtualMachineBackupJobReadOnly;
          // A read-only replication job takes the destination hypervisor id from the job's
          // destination, filters the shared grid to it and locks editing.
          if (this.IsVirtualMachineBackupJobReadOnly && this.isReplicationEnabled)
          {
            this.BackupDestinationHypervisorsPage.ResetSelectedHyperVisor();
            Guid hypervisorId = ((VirtualMachineReplicationBackupDestination)this.VirtualMachineReplicationBackupJob.Destination).HypervisorId;
            this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.HypervisorId = hypervisorId;
            this.BackupSourceHypervisorsPage.ReFilterHypervisors(hypervisorId);
            this.BackupSourceHypervisorsPage.gvHyperVisorHosts.IsEnabled = false;
            this.BackupSourceHypervisorsPage.btnAddVirtualMachineHost.IsEnabled = false;
          }
        }

        // From index 2 onward the source hypervisor must already be selected, since its IsHyperV
        // is read directly and forwarded to the schedule page.
        if (this.Index >= 2)
        {
          this.IsSourceHyperVSelected = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.SourceHypervisor.IsHyperV;
          this.BackupSchedulePage.IsHyperV = this.IsSourceHyperVSelected;
        }

        bool sourceIsHyperV = false;
        // On the virtual machines page, an editable job loads the machine list for the chosen
        // source hypervisor. The settings tabs are set for the job kind here, with custom commands
        // hidden. A read-only job binds the stored job's machine instead.
        if (activePage is VirtualMachines)
        {
          if (!this.IsVirtualMachineBackupJobReadOnly)
          {
            sourceIsHyperV = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.SourceHypervisor.IsHyperV;
            this.VirtualMachinesPage.BindData(sourceIsHyperV, this.AgentId, this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.SourceHypervisor.HypervisorId);
          }

          this.BackupSettingsPage.sfrbTab.Visibility = this.IsSfrbEnabled ? Visibility.Visible : Visibility.Collapsed;
          this.BackupSettingsPage.replicationTab.Visibility = this.isReplicationEnabled ? Visibility.Visible : Visibility.Collapsed;
          this.BackupSettingsPage.customCommandsTab.Visibility = Visibility.Collapsed;

          VirtualMachine virtualMachine = null;
          if (this.IsVirtualMachineBackupJobReadOnly && this.VirtualMachineReplicationBackupJob != null)
          {
            virtualMachine = this.VirtualMachineReplicationBackupJob.Source;
          }
          else if (this.IsVirtualMachineBackupJobReadOnly && this.VirtualMachineFileLevelBackupJob != null)
          {
            virtualMachine = this.VirtualMachineFileLevelBackupJob.Source;
          }

          if (virtualMachine != null && this.IsVirtualMachineBackupJobReadOnly)
          {
            this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.GetHypervisors(this.AgentId, false, false);
            this.VirtualMachinesPage.BindCustomData(this.IsSourceHyperVSelected, virtualMachine.Name, virtualMachine.VirtualMachineId, true);
          }
        }

        if (this.isReplicationEnabled)
        {
          if (activePage is VMwareVirtualMachinesDestination)
          {
            // The VMware destination page is bound to the chosen destination hypervisor. If its
            // machine name is empty for an editable job, it gets the selected source machine name
            // plus the configured suffix text.
            this.VmwareVirtualMachinesDestinationPage.HyperVisorId = this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.DestinationHypervisor.HypervisorId;

            this.VmwareVirtualMachinesDestinationPage.BindData(this.IsVirtualMachineBackupJobReadOnly);

            if (string.IsNullOrEmpty(this.VmwareVirtualMachinesDestinationPage.txtVirtualMachine.Text) && !this.IsVirtualMachineBackupJobReadOnly)
            {
              this.VmwareVirtualMachinesDestinationPage.txtVirtualMachine.Text = this.VirtualMachinesPage.VirtualMachinesViewModel.SelectedMachine.Name + ApplicationStrings.AppendTextToDestinationReplicationName;
            }

            if (this.IsVirtualMachineBackupJobReadOnly)
            {
              var destinationReplicationBackupJob = (VirtualMachineReplicationBackupDestination)this.VirtualMachineReplicationBackupJob.Destination;
              if (destinationReplicationBackupJob != null)
              {
                var vmwareVirtualMachineReplicationBackupDestination = destinationReplicationBackupJob as VMwareVirtualMachineReplicationBackupDestination;
                if (vmwareVirtualMachineReplicationBackupDestination != null)
                {
                  // The stored VMware destination is applied only once, guarded by
                  // isJobDestinationVMwareSettingsLoaded: the folder path, hypervisor, machine
                  // name and a datastore list replaced by the single stored datastore name,
                  // trimmed.
                  if (!this.isJobDestinationVMwareSettingsLoaded)
                  {
                    VMwareVirtualMachineDestinationViewModel destinationViewModel = this.VmwareVirtualMachinesDestinationPage.VMwareVirtualMachineDestinationViewModel;
                    var virtualFolderPath = this.GetPathFromVirtualFolder(vmwareVirtualMachineReplicationBackupDestination.VirtualDatacenterFolderPath);
                    destinationViewModel.VirtualMachinesHierarchicalViewModel.DestinationDataCenterFolderPath = vmwareVirtualMachineReplicationBackupDestination.VirtualDatacenterFolderPath;
                    // GetPathFromVirtualFolder returns the leaf folder first. Splitting on
                    // backslashes, reversing and joining gives a root-first path ending in a
                    // backslash. For example, VMs\DC1 becomes DC1\VMs\.
                    string destinationDataCenterParentNodePath = virtualFolderPath.Split('\\').Reverse().ToArray().Aggregate(string.Empty, (current, source) => current + source + "\\");
                    destinationViewModel.VirtualMachinesHierarchicalViewModel.DestinationDataCenterParentNodePath = destinationDataCenterParentNodePath;
                    var datastore = new VirtualDatastore { Name = vmwareVirtualMachineReplicationBackupDestination.VirtualDatastoreName.Trim() };
                    this.VmwareVirtualMachinesDestinationPage.HyperVisorId = vmwareVirtualMachineReplicationBackupDestination.HypervisorId;
                    this.VmwareVirtualMachinesDestinationPage.txtVirtualMachine.Text = vmwareVirtualMachineReplicationBackupDestination.VirtualMachineName;
                    this.isJobDestinationVMwareSettingsLoaded = true;
                    destinationViewModel.DataStores.Clear();
                    destinationViewModel.DataStores.Add(datastore);
                  }
                }
              }
            }
          }

          // A Hyper-V destination does not use the VMware destination page, so Index moves on to
          // settings. The page displayed at the end is pages[Index], not the captured activePage.
          if (activePage is VMwareVirtualMachinesDestination && this.BackupSourceHypervisorsPage.HypervisorHostsViewModel.DestinationHypervisor.IsHyperV)
          {
            if (this.IsVirtualMachineBackupJobReadOnly && this.IsSfrbEnabled)
            {
              var destinationFileLevelBackupJob = (VirtualMachineFileLevelBackupDestination)this.VirtualMachineFileLevelBackupJob.Destination;
              var localPath = destinationFileLevelBackupJob.Path as LocalPath;
              if (localPath != null)
              {
                this.BackupDestinationPage.tbBackupDestination.Text = localPath.Path;
              }
            }

            this.Index++;
          }

          // In replication mode the destination page itself is skipped: arriving at 3 moves to 4,
          // the destination hypervisor step. Previous steps back over it in the same way.
          if (activePage is BackupDestination)
          {
            this.Index++;
          }
        }

        if (activePage is Hypervisors && this.Index == 4 && this.IsSfrbEnabled)
        {
          // The single-file-restorable settings view is created once and placed in the settings
          // page's placeholder. isJobSettingsLoaded then stops later visits from rebuilding it.
          if (!this.isJobSettingsLoaded)
          {
            this.singleFileRestorableBackupSettingsViewModel = new SingleFileRestorableBackupSettingsViewModel(WizardAction.Add, sourceIsHyperV);
            this.SingleFileRestorableBackupSettings = new SingleFileRestorableBackupSettings();
            this.SingleFileRestorableBackupSettings.BindData(this.singleFileRestorableBackupSettingsViewModel);
            this.BackupSettingsPage.sfrbPlaceHolder.Content = this.SingleFileRestorableBackupSettings;
            this.isJobSettingsLoaded = true;
          }

          // A Hyper-V source forces the Full backup type and locks the type and change block
          // tracking controls through SetDefaultBackupType. Other sources re-enable the type
          // selector.
          if (this.IsSourceHyperVSelected)
          {
            this.SetDefaultBackupType();
          }
          else
          {
            this.SingleFileRestorableBackupSettings.cmbBackupType.IsEnabled = true;
          }

          var chkCBT = false;
          VirtualMachine virtualMachine = null;
          if (this.IsVirtualMachineBackupJobReadOnly)
          {
            if (this.VirtualMachineFileLevelBackupJob != null)
            {
              if (this.VirtualMachineFileLevelBackupJob.Source is VMwareVirtualMachine)
              {
                virtualMachine = this.VirtualMachineFileLevelBackupJob.Source as VMwareVirtualMachine;
                chkCBT = (virtualMachine as VMwareVirtualMachine).EnableChangeBlockTracking;
              }
              else if (this.VirtualMachineFileLevelBackupJob.Source is HyperVVirtualMachine)
              {
                virtualMachine = this.VirtualMachineFileLevelBackupJob.Source as HyperVVirtualMachine;
              }

              // A read-only file-level job restores the stored backup type, retention and change
              // block tracking. Without change block tracking, the type is set back to Full by
              // SetDefaultBackupType.
              this.SingleFileRestorableBackupSettings.cmbBackupType.SelectedValue = this.VirtualMachineFileLevelBackupJob.Type;
              var retentionPolicy = this.VirtualMachineFileLevelBackupJob.RetentionPolicy;

              // Retention is mapped by type. DeleteOlderBackups fills the days option with the
              // TimeSpan's whole days, KeepTheMostRecentNumberOfBackups fills the generations
              // option with its count, and KeepAllBackups only sets the toggle text to
              // RetentionOn.
              if (retentionPolicy is DeleteOlderBackups)
              {
                var deleteOlderBackups = (DeleteOlderBackups)retentionPolicy;
                this.SingleFileRestorableBackupSettings.rbDaysOldToKeep.IsEnabled = true;
                this.SingleFileRestorableBackupSettings.rbDaysOldToKeep.IsChecked = true;
                this.SingleFileRestorableBackupSettings.radUpDownNoOfDaysOldToKeep.IsEnabled = true;
                this.SingleFileRestorableBackupSettings.radUpDownNoOfDaysOldToKeep.Value = deleteOlderBackups.TimeSpan.Days;
                this.RetentionSettings();
              }
              else if (retentionPolicy is KeepTheMostRecentNumberOfBackups)
              {
                var keepTheMostRecentNumberOfBackups = (KeepTheMostRecentNumberOfBackups)retentionPolicy;
                this.SingleFileRestorableBackupSettings.rbGenerationsToKeep.IsEnabled = true;
                this.SingleFileRestorableBackupSettings.rbGenerationsToKeep.IsChecked = true;
                this.SingleFileRestorableBackupSettings.radUpDownNoOfGenerationsToKeep.IsEnabled = true;
                this.SingleFileRestorableBackupSettings.radUpDownNoOfGenerationsToKeep.Value = keepTheMostRecentNumberOfBackups.NumberOfBackups;
                this.RetentionSettings();
              }
              else if (retentionPolicy is KeepAllBackups)
              {
                this.SingleFileRestorableBackupSettings.tglRetentionSettings.Content = ApplicationStrings.RetentionOn;
              }
            }

            this.SingleFileRestorableBackupSettings.chkCBT.IsChecked = chkCBT;

            if (!chkCBT)
            {
              this.SetDefaultBackupType();
            }

            this.SingleFileRestorableBackupSettings.SingleFileRestorableBackupSettingsViewModel.EnableChangeBlockTracking = false;
            this.isJobSettingsLoaded = true;
          }

          // Single-file-restorable jobs jump from index 4 to 6, past the VMware destination page,
          // straight to settings. Previous undoes this with its matching jump of 2.
          this.Index += 2;
        }

        // pages[Index] is checked after the skips above, so this runs whenever settings ends up
        // displayed in a non-single-file-restorable virtual machine flow. The replication settings
        // view is created only while no job settings have been loaded yet.
        if (this.pages[this.Index] is BackupSettings && !this.IsSfrbEnabled)
        {
          if (!this.isJobSettingsLoaded)
          {
            this.BackupSettingsPage.replicationTab.IsSelected = true;
            this.ReplicationSettings = new ReplicationSettings(this.IsSourceHyperVSelected);
            this.BackupSettingsPage.replicationPlaceHolder.Content = this.ReplicationSettings;
          }

          if (!this.IsVirtualMachineBackupJobReadOnly)
          {
            // Editable jobs get 3 recovery snapshots to keep.
            this.ReplicationSettings.VMReplicationSettingsViewModel.RecoverySnapshotsToKeep = 3;
          }

          // A read-only replication job loads its stored snapshot count and change block tracking
          // state once, makes change block tracking read-only and selects the replication tab.
          if (this.IsVirtualMachineBackupJobReadOnly && this.VirtualMachineReplicationBackupJob != null && !this.isJobSettingsLoaded)
          {
            var chkCBT = false;
            VirtualMachine virtualMachine = null;
            if (this.VirtualMachineReplicationBackupJob.Source is VMwareVirtualMachine)
            {
              virtualMachine = this.VirtualMachineReplicationBackupJob.Source as VirtualMachine;
              chkCBT = (virtualMachine as VMwareVirtualMachine).EnableChangeBlockTracking;
            }
            else if (this.VirtualMachineReplicationBackupJob.Source is HyperVVirtualMachine)
            {
              virtualMachine = virtualMachine as HyperVVirtualMachine;
            }

            this.ReplicationSettings.VMReplicationSettingsViewModel.RecoverySnapshotsToKeep = this.VirtualMachineReplicationBackupJob.KeepNumberOfRecoverySnapshots;
            this.ReplicationSettings.VMReplicationSettingsViewModel.ChangeBlockTrackingState = chkCBT;
            this.ReplicationSettings.VMReplicationSettingsViewModel.EnableChangeBlockTracking = false;
            this.BackupSettingsPage.replicationTab.IsSelected = true;
            this.isJobSettingsLoaded = true;
          }
        }
      }

      // For a read-only virtual machine job on the destination page, the stored file-level
      // destination is shown. A network path also fills the NAS credentials view. The box and the
      // browse button are then disabled.
      if (activePage is BackupDestination && this.IsVirtualizationEnabled && this.IsVirtualMachineBackupJobReadOnly)
      {
        string backupDestination = string.Empty;
        if (this.VirtualMachineFileLevelBackupJob != null)
        {
          var destinationFileLevelBackupJob = this.VirtualMachineFileLevelBackupJob.Destination as VirtualMachineFileLevelBackupDestination;
          backupDestination = destinationFileLevelBackupJob.Path.Path;
          var localPath = destinationFileLevelBackupJob.Path as LocalPath;
          if (localPath != null)
          {
            this.BackupDestinationPage.tbBackupDestination.Text = localPath.Path;
          }
          else
          {
            var networkPath = destinationFileLevelBackupJob.Path as NetworkPath;
            if (networkPath != null)
            {
              this.BackupDestinationPage.tbBackupDestination.Text = networkPath.Path;
              this.BackupDestinationPage.BindNasCredentialsView(true, networkPath.UserName, networkPath.Password);
            }
          }
        }
        
        this.BackupDestinationPage.tbBackupDestination.Text = backupDestination;
        this.BackupDestinationPage.tbBackupDestination.IsEnabled = false;
        this.BackupDestinationPage.btnBackupTo.IsEnabled = false;
      }

      // On the settings page outside virtual machine mode, the single-file-restorable tab is
      // hidden, version-based options are applied and the general tab is selected.
      if (activePage is BackupSettings && !this.IsVirtualizationEnabled)
      {
        this.BackupSettingsPage.sfrbTab.Visibility = Visibility.Collapsed;
        this.UpdateBackupModeOptions();
        this.UpdateLogCreationOptions();
        this.BackupSettingsPage.generalTab.IsSelected = true;
      }

      // isBusy here is true only on the last page, where Next becomes Finish and the instructions
      // change to match.
      isBusy = this.Index == this.pages.Count - 1;
      this.InstructionsText = isBusy ? "To proceed, click Finish." : "To proceed, click Next.";
      this.NextButtonContent = isBusy ? "Finish" : "Next >";
      // Finish and Overwrite is offered only when editing a stored policy for a group or without a
      // context. Only the group and the plain update calls take the overwrite flag in
      // ValidateCompleted.
      if (isBusy && this.PolicyId != null && (this.AgentGroupViewModel == null || !this.AgentGroupViewModel.IsAgent))
      {
        this.NextButtonDropDownIndicatorVisibility = Visibility.Visible;
        this.NextButtonToolTipVisibility = Visibility.Visible;
        this.InstructionsText = "To proceed, click Finish or select Finish and Overwrite";
      }
      else
      {
        this.NextButtonDropDownIndicatorVisibility = Visibility.Collapsed;
        this.NextButtonToolTipVisibility = Visibility.Collapsed;
      }

      if (isBusy)
      {
        // On the last page, Finish is enabled only if the user's permissions contain
        // EditBackupJobs. Earlier pages leave IsNextButtonEnabled unchanged.
        this.IsNextButtonEnabled = AuthenticationService.User.Permissions.Contains("EditBackupJobs");
      }

      // Header and content come from pages[Index] after all skips, which can differ from the
      // activePage captured at the top. Every list entry must be a WizardPage, because Header is
      // read without a null check.
      var wizardPage = this.pages[this.Index] as WizardPage;
      this.HeaderText = wizardPage.Header;
      this.MainContent = wizardPage;
    }

    private void SetDefaultBackupType()
    {
      // The type selector is given a one-entry dictionary holding Full and its display text as its
      // selected item. The type and change block tracking controls are then disabled.
      var dict = new Dictionary<VirtualMachineFileLevelBackupType, string>
      {
        { VirtualMachineFileLevelBackupType.Full, ApplicationStrings.Full }
      };

      this.SingleFileRestorableBackupSettings.cmbBackupType.SelectedItem = dict;
      this.SingleFileRestorableBackupSettings.cmbBackupType.IsEnabled = false;
      this.SingleFileRestorableBackupSettings.chkCBT.IsEnabled = false;
    }

    private void RetentionSettings()
    {
      // A retention policy that keeps a limited set is shown by setting the toggle's text to
      // RetentionOff and checking it.
      this.SingleFileRestorableBackupSettings.tglRetentionSettings.Content = ApplicationStrings.RetentionOff;
      this.SingleFileRestorableBackupSettings.tglRetentionSettings.IsChecked = true;
    }

    private string GetPathFromVirtualFolder(VirtualObject virtualFolder)
    {
      // The path is built by recursion from leaf to root: null gives an empty string, a folder
      // without a parent gives its own name, and anything else combines its name with its parent's
      // path. For example, VMs under root DC1 gives VMs\DC1.
      if (virtualFolder == null)
      {
        return string.Empty;
      }
      if (virtualFolder.Parent == null)
      {
        return virtualFolder.Name;
      }
      return Path.Combine(virtualFolder.Name, this.GetPathFromVirtualFolder(virtualFolder.Parent));
    }

    /// <summary>
    /// The validate completed.
    /// </summary>
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="e">
    /// The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.
    /// </param>
    private void ValidateCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Each page's validation lands here. The page is identified by reading pages[Index], which
      // Next leaves unchanged while validation runs.
      UIElement activePage = this.pages[this.Index];
      // A failed validation clears busy, shows the WCF error and stays on the current page.
      if (e.Error != null)
      {
        this.SetIsBusy(false);
        this.DialogService.ShowWcfError(e.Error);
      }
      else
      {
        var result = e.Result as WizardPageValidationResult;
        if (result == null)
        {
          return;
        }

        // An invalid result clears busy and shows all error messages as one multi-line warning.
        // Index stays where it is.
        if (!result.IsValid)
        {
          this.SetIsBusy(false);
          string errorMessage = result.ErrorMessages.ToMultilineString();
          this.DialogService.ShowWarning(errorMessage);
        }

        if (result.IsValid)
        {
          // Outside virtual machine mode, a valid source page skips the advanced page unless
          // manual selection is chosen with a connected agent. This increment plus the general one
          // below takes Index from 1 to 3.
          if (activePage == this.backupSourcePage && !this.IsVirtualizationEnabled)
          {
            if (this.backupSourcePage.LetMeSelectItemsManuallyRadioButton.IsChecked != true || this.AgentGroupViewModel == null || this.AgentGroupViewModel.Agent == null || !this.AgentGroupViewModel.Agent.IsConnected)
            {
              this.Index++;
            }
          }
          else if (activePage == this.BackupDestinationPage && !this.IsVirtualizationEnabled)
          {
            // A valid destination shapes the settings page. A backup server target hides write
            // mode, compression, verify, eject and drive letter controls. Encryption is available
            // for backup servers or image backups, and network credentials only for targets that
            // are neither a backup server nor a network path.
            bool isBackupServerDestination = this.BackupDestinationPage.IsBackupServerDestination();
            bool isNetworkDestination = this.BackupDestinationPage.IsNetworkDestination();
            var isDiskAndPartition = this.BackupNamePage.rbImage.IsChecked;
            bool isDiskAndPartitionSelected = isDiskAndPartition.HasValue && isDiskAndPartition.Value;

            this.BackupSettingsPage.cbWriteMode.Visibility = isBackupServerDestination ? Visibility.Collapsed : Visibility.Visible;
            this.BackupSettingsPage.cbUseSoftwareCompression.Visibility = isBackupServerDestination ? Visibility.Collapsed : Visibility.Visible;
            this.BackupSettingsPage.cbVerifyDataAfterBackup.Visibility = isBackupServerDestination ? Visibility.Collapsed : Visibility.Visible;
            this.BackupSettingsPage.cbEjectMedia.Visibility = isBackupServerDestination ? Visibility.Collapsed : Visibility.Visible;
            this.BackupSettingsPage.cbEnableDriveLetterManagement.Visibility = isBackupServerDestination ? Visibility.Collapsed : Visibility.Visible;
            this.BackupSettingsPage.encryptionTab.IsEnabled = isBackupServerDestination || isDiskAndPartitionSelected;
            this.BackupSettingsPage.networkCredentialsTab.IsEnabled = !isBackupServerDestination && !isNetworkDestination;
          }

          // The schedule page is the last step, so a valid schedule triggers the save instead of
          // moving on. The overwrite flag is true only when the validation result's EventArgs is
          // the text FinishAndOverwrite.
          if (activePage == this.BackupSchedulePage)
          {
            this.BusyContent = ApplicationStrings.BusyIndicatorSavingBackupPolicy;
            bool overwrite = false;
            var eventArgs = result.EventArgs as string;
            if (eventArgs != null)
            {
              if (eventArgs == "FinishAndOverwrite")
              {
                overwrite = true;
              }
            }

            // A virtual machine job, whether added or edited, only has its schedule read into
            // BackupPolicySchedule. A BackupJobViewModel is then constructed around this wizard
            // and its action, busy is cleared and the wizard closes.
            if (activePage == this.BackupSchedulePage && this.IsVirtualizationEnabled && this.WizardAction == WizardAction.Add)
            {
              this.BusyContent = ApplicationStrings.BusyIndicatorSavingJob;
              this.BackupPolicySchedule = new BackupPolicySchedule();
              this.GetBackupPolicyFromSchedulePageControls(this.BackupPolicySchedule);
              var backupJobViewModel = new BackupJobViewModel(this, this.WizardAction);
              this.SetIsBusy(false);
              this.Close();
            }
            else if (activePage == this.BackupSchedulePage && this.IsVirtualizationEnabled && this.WizardAction == WizardAction.ViewOrEdit)
            {
              this.BusyContent = ApplicationStrings.BusyIndicatorGettingJob;
              this.BackupPolicySchedule = new BackupPolicySchedule();
              this.GetBackupPolicyFromSchedulePageControls(this.BackupPolicySchedule);
              var backupJobViewModel = new BackupJobViewModel(this, this.WizardAction);
              this.SetIsBusy(false);
              this.Close();
            }
            else if (activePage == this.BackupSchedulePage && !this.IsVirtualizationEnabled)
            {
              this.BusyContent = ApplicationStrings.BusyIndicatorSavingBackupPolicy;
              // Outside virtual machine mode the whole policy is built from the controls. The call
              // is chosen by context (agent, group or none) and by PolicyId (update versus
              // create).
              BackupPolicy backupPolicy = this.GetBackupPolicyFromControls();

              var client = new ManagementServiceClientFactory().Create();
              if (this.AgentGroupViewModel != null && this.AgentGroupViewModel.IsAgent)
              {
                if (this.PolicyId != null)
                {
                  // Every save callback detaches itself first. On error it clears busy and shows
                  // the WCF error, leaving the wizard open for another try. On success it clears
                  // busy and closes the wizard.
                  EventHandler<AsyncCompletedEventArgs> updateBackupPolicyForAgentCompleted = null;
                  updateBackupPolicyForAgentCompleted = (s, e2) =>
                  {
                    client.UpdateBackupPolicyForAgentCompleted -= updateBackupPolicyForAgentCompleted;
                    if (e2.Error != null)
                    {
                      this.SetIsBusy(false);
                      this.DialogService.ShowWcfError(e2.Error);
                      return;
                    }

                    this.SetIsBusy(false);
                    this.Close();
                  };
                  client.UpdateBackupPolicyForAgentCompleted += updateBackupPolicyForAgentCompleted;
                  client.UpdateBackupPolicyForAgentAsync(this.AgentGroupViewModel.Agent.AgentId, backupPolicy);

                }
                else
                {
                  EventHandler<AsyncCompletedEventArgs> createBackupPolicyForAgentCompleted = null;
                  createBackupPolicyForAgentCompleted = (s, e2) =>
                    {
                      client.CreateBackupPolicyForAgentCompleted -= createBackupPolicyForAgentCompleted;
                      if (e2.Error != null)
                      {
                        this.SetIsBusy(false);
                        this.DialogService.ShowWcfError(e2.Error);
                        return;
                      }

                      this.SetIsBusy(false);
                      this.Close();
                    };
                  client.CreateBackupPolicyForAgentCompleted += createBackupPolicyForAgentCompleted;
                  client.CreateBackupPolicyForAgentAsync(backupPolicy, this.AgentGroupViewModel.Agent.AgentId);
                }
              }
              else if (this.AgentGroupViewModel != null && this.AgentGroupViewModel.IsGroup)
              {
                if (this.PolicyId != null)
                {
                  EventHandler<AsyncCompletedEventArgs> updateBackupPolicyForGroupCompleted = null;
                  updateBackupPolicyForGroupCompleted = (s, e2) =>
                    {
                      client.UpdateBackupPolicyForGroupCompleted -= updateBackupPolicyForGroupCompleted;
                      if (e2.Error != null)
                      {
                        this.SetIsBusy(false);
                        this.DialogService.ShowWcfError(e2.Error);
                        return;
                      }

                      this.SetIsBusy(false);
                      this.Close();
                    };
                  client.UpdateBackupPolicyForGroupCompleted += updateBackupPolicyForGroupCompleted;
                  client.UpdateBackupPolicyForGroupAsync(this.AgentGroupViewModel.Group.GroupId, backupPolicy, overwrite);
                }
                else
                {
                  EventHandler<AsyncCompletedEventArgs> createBackupPolicyForGroupCompleted = null;
                  createBackupPolicyForGroupCompleted = (s, e2) =>
                    {
                      client.CreateBackupPolicyForGroupCompleted -= createBackupPolicyForGroupCompleted;
                      if (e2.Error != null)
                      {
                        this.SetIsBusy(false);
                        this.DialogService.ShowWcfError(e2.Error);
                        return;
                      }

                      this.SetIsBusy(false);
                      this.Close();
                    };
                  client.CreateBackupPolicyForGroupCompleted += createBackupPolicyForGroupCompleted;
                  client.CreateBackupPolicyForGroupAsync(backupPolicy, this.AgentGroupViewModel.Group.GroupId);
                }
              }
              else
              {
                if (this.PolicyId != null)
                {
                  EventHandler<AsyncCompletedEventArgs> updateBackupPolicyCompleted = null;
                  updateBackupPolicyCompleted = (s, e2) =>
                  {
                    client.UpdateBackupPolicyCompleted -= updateBackupPolicyCompleted;
                    if (e2.Error != null)
                    {
                      this.SetIsBusy(false);
                      this.DialogService.ShowWcfError(e2.Error);
                      return;
                    }

                    this.SetIsBusy(false);
                    this.Close();
                  };
                  client.UpdateBackupPolicyCompleted += updateBackupPolicyCompleted;
                  client.UpdateBackupPolicyAsync(backupPolicy, overwrite);
                }
                else
                {
                  EventHandler<AsyncCompletedEventArgs> createBackupPolicyCompleted = null;
                  createBackupPolicyCompleted = (s, e2) => 
                    {
                      client.CreateBackupPolicyCompleted -= createBackupPolicyCompleted;
                      if (e2.Error != null)
                      {
                        this.SetIsBusy(false);
                        this.DialogService.ShowWcfError(e2.Error);
                        return;
                      }

                      this.SetIsBusy(false);
                      this.Close();
                    };
                  client.CreateBackupPolicyCompleted += createBackupPolicyCompleted;
                  client.CreateBackupPolicyAsync(backupPolicy);
                }
              }
            }
          }
          else
          {
            // Any other valid page moves forward one step and renders. ShowWizardStep may move
            // Index further, for example past the destination page during replication.
            this.Index++;
            this.ShowWizardStep();
            this.SetIsBusy(false);
          }
        }
      }
    }

    private void SetSupportedFeatures()
    {
      // With no context or no agent, version 0.0 is passed to the SetSupportedFeatures overload
      // that takes a version. Otherwise the agent's backup client version is passed.
      if (this.AgentGroupViewModel == null || this.AgentGroupViewModel.Agent == null)
      {
        this.SetSupportedFeatures(new Version(0, 0));
      }
      else
      {
        this.SetSupportedFeatures(this.AgentGroupViewModel.Agent.GetBackupClientVersionNumber());
      }
    }
    #endregion

    #region Implementations of INotifyPropertyChanged

    /// <summary>
    /// The property changed handler.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// The on property changed.
    /// </summary>
    /// <param name="propertyName">
    /// The property name.
    /// </param>
    public virtual void OnPropertyChanged(string propertyName)
    {
      // The handler is copied to a local variable before the null check, so a subscriber removed
      // between the check and the call cannot cause a null invocation.
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
