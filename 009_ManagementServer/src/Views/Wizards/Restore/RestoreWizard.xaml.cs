/*
 * Runs a two-step restore wizard in a Telerik window: a file and media selection page, then a
 * settings page, shown one at a time through the Pages list and the index field. Agent must be
 * assigned before the window loads, because the Loaded handler builds both pages from it. Next
 * starts an asynchronous validation on the current page, and ValidateCompleted either moves to the
 * next page or, on the last page, submits the restore. When the static IsVirtualizationEnabled
 * flag is set, it starts a Hyper-V or VMware file-level restore job. Otherwise it sends a
 * RestorePolicy read from the settings controls through StartRestoreJobAsync. The static
 * properties are shared by every instance and are read during Next and the final submit.
 */
namespace ManagementServer.Views.Wizards.Restore
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using ManagementServer.Assets.Resources;
    using ManagementServer.Client.Common;
    using ManagementServer.Helpers;
    using ManagementServer.ManagementService;
    using ManagementServer.ViewModel;
    using ManagementServer.ViewModel.Virtualization;
    using ManagementServer.Views.Wizards.Settings;
    using ManagementServer.Views.Wizards.Virtualization;
    using ManagementServer.Views.Wizards.Virtualization.Settings;

    using Telerik.Windows.Controls;

    using AgentModel = ViewModel.AgentsAndGroups.IAgentModel;
    using VirtualDatastore = ManagementService.VirtualDatastore;

    public partial class RestoreWizard : RadWindow
    {
        /// <summary>
        /// Zero-based position of the visible page in Pages. Previous lowers it and a valid
        /// ValidateCompleted raises it, and ShowWizardStep reads it to pick the page and the button
        /// texts.
        /// </summary>
        private int index;
        /// <summary>
        /// Built in the Loaded handler, so it is null until the window has loaded;
        /// ValidateCompleted and the job builders read it.
        /// </summary>
        private RestoreFiles restoreFilesPage;
        /// <summary>
        /// Also built on load. ValidateCompleted compares the current page to this reference to
        /// tell when the wizard is on its last step.
        /// </summary>
        private RestoreSettings restoreSettingsPage;

        /// <summary>
        /// The parameterless form passes a view model built with a null argument, so it takes the
        /// same path as the main constructor.
        /// </summary>
        public RestoreWizard()
            : this(new RestoreWizardViewModel(null))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreWizard"/> class.
        /// </summary>
        public RestoreWizard(RestoreWizardViewModel viewModel)
        {
            // Builds the XAML controls (buttons, busy indicator, content host) that every handler
            // in this class uses.
            this.InitializeComponent();
            // The view model only becomes the binding context; the wizard logic here reads
            // controls and static properties, not this object.
            this.DataContext = viewModel;
            // Page setup is deferred to Loaded because the pages need Agent, which callers set as
            // a property after construction.
            this.Loaded += this.OnRestoreWizardLoaded;
        }

        #region Properties

        /// <summary>
        /// Gets or sets VirtualizationEnabled.
        /// </summary>
        public static bool IsVirtualizationEnabled { get; set; }

        /// <summary>
        /// Gets or sets RestoreMediaViewModel.
        /// </summary>
        public static RestoreMediaViewModel RestoreMediaViewModel { get; set; }

        /// <summary>
        /// Gets or sets VirtualMachinesViewModel.
        /// </summary>
        public static VirtualMachinesViewModel VirtualMachinesViewModel { get; set; }

        /// <summary>
        /// Gets or sets HypervisorsViewModel.
        /// </summary>
        public static HypervisorsViewModel HypervisorsViewModel { get; set; }

        /// <summary>
        /// Gets or sets IsHyperV.
        /// </summary>
        public static bool IsHyperV { get; set; }

        /// <summary>
        /// Gets or sets DestinationVirtualMachinesViewModel.
        /// </summary>
        public static VirtualMachinesViewModel DestinationVirtualMachinesViewModel { get; set; }

        /// <summary>
        /// Gets or sets ActiveRestoreJobName.
        /// </summary>
        public static string ActiveRestoreJobName { get; set; }

        /// <summary>
        /// Gets or sets Agent.
        /// </summary>
        public AgentModel Agent { get; set; }

        /// <summary>
        /// Gets or sets Pages.
        /// </summary>
        public List<UIElement> Pages { get; set; }

        /// <summary>
        /// Assigned a fresh Hypervisors instance each time the window loads.
        /// </summary>
        public Hypervisors BackupDestinationHypervisorsPage { get; set; }

        /// <summary>
        /// Computed once on load. It is passed to the settings page and decides whether the
        /// database finalize checkbox is read when the policy is built.
        /// </summary>
        private bool BackupClientVersionNumberV16Dot1EqualToAndOrHigher { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// RestoreWizardLoaded control
        /// </summary>
        private void OnRestoreWizardLoaded(object sender, RoutedEventArgs e)
        {
            // The header is fixed here; each page's own header goes into HeaderContent in
            // ShowWizardStep.
            this.Header = "Restore Wizard";
            // Version comparison is component-wise: "16.1.0" gives true, "16.0.9" and "15.9" give
            // false. Version's constructor throws on a null string or a single-part string such as
            // "16".
            this.BackupClientVersionNumberV16Dot1EqualToAndOrHigher = new Version(this.Agent.BackupClientVersionNumber) >= new Version(16, 1);

            this.restoreFilesPage = new RestoreFiles(this.Agent.AgentGuid, this.Agent.MachineName);
            // Both pages report their validation to the same handler, which uses index, not the
            // sender, to know which page finished.
            this.restoreFilesPage.ValidateCompleted += this.ValidateCompleted;

            this.restoreSettingsPage = new RestoreSettings(this.Agent.AgentGuid, this.Agent.MachineName, this.BackupClientVersionNumberV16Dot1EqualToAndOrHigher);
            this.restoreSettingsPage.ValidateCompleted += this.ValidateCompleted;
            // The email settings control gets the agent so its own logic can use it; the values
            // are read back when the policy is built.
            this.restoreSettingsPage.notificationSettings.EmailSettings.Agent = this.Agent;

            // Features the agent does not support are disabled up front so the user cannot set
            // them.
            if (!this.Agent.SupportsNetworkCredentials)
            {
                this.restoreSettingsPage.networkCredentialsTab.IsEnabled = false;
            }
            if (!this.Agent.SupportsBackupRestoreEmptyFoldersSetting)
            {
                this.restoreSettingsPage.cbRestoreEmptyFolders.IsEnabled = false;
            }

            // A new instance is created on every load of the window.
            this.BackupDestinationHypervisorsPage = new Hypervisors();

            // Order matters: the files page is step 0 and the settings page is the last step,
            // which both ShowWizardStep and ValidateCompleted rely on.
            this.Pages = new List<UIElement> { this.restoreFilesPage, this.restoreSettingsPage };

            // Shows step 0, since index starts at zero.
            this.ShowWizardStep();
        }

        private void ShowWizardStep()
        {
            // Previous is disabled on the first page, so the button alone cannot push index below
            // zero.
            this.btnPrevious.IsEnabled = this.index != 0;
            this.btnPrevious.Content = "< Previous";

            // With two pages this is true only at index 1, so the settings page always shows
            // Finish.
            var last = this.index == (this.Pages.Count - 1);

            this.Instructions.Text = last ? "To proceed, click Finish." : "To proceed, click Next.";
            // OnNextButtonClick detects the last page by comparing the button text to "Finish", so
            // this string and that check must stay in sync.
            this.btnNext.Content = last ? "Finish" : "Next >";

            // Only WizardPage items are shown; any other element in Pages would leave the previous
            // page on screen.
            if (this.Pages[this.index] is WizardPage page)
            {
                this.HeaderContent.Text = page.Header;
                this.MainContent.Content = page;
            }
        }

        /// <summary>
        /// Going back skips validation and moves straight to the previous page.
        /// </summary>
        private void OnPreviousButtonClick(object sender, RoutedEventArgs e)
        {
            // The busy state is set and cleared within this one synchronous call.
            this.busyIndicator.IsBusy = true;
            this.index--;

            this.ShowWizardStep();
            this.busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Chooses the run-as identity for virtual machine restore jobs. The nullable IsChecked
        /// must be true for a specific user; null or false means the current user.
        /// </summary>
        private RunAsUser GetRunAsUserType()
        {
            var networkCredentialsControl = this.restoreSettingsPage.networkCredentialsSettings;

            if (this.restoreSettingsPage.runAsSettings.rbRunAsSpecificUser.IsChecked != null
                && this.restoreSettingsPage.runAsSettings.rbRunAsSpecificUser.IsChecked.Value)
            {
                // The user name and password come from the run-as controls. The password is
                // encrypted before it goes into the job.
                return new RunAsSpecifiedUser
                {
                    UserName = this.restoreSettingsPage.runAsSettings.tbRunAsUserName.Text,
                    Password = Encryption.EncryptionUtility.Encrypt((this.restoreSettingsPage.runAsSettings.tbPassword).Password)
                };
            }
            else
            {
                // Covers both an unchecked and an indeterminate specific-user radio button.
                return new RunAsCurrentUser();
            }
        }

        /// <summary>
        /// Builds a virtual machine file-level restore job from the destination settings control
        /// and the selected media. If either is missing it returns an empty RestoreJob.
        /// </summary>
        private RestoreJob PopulateRestoreJobDataFromControls(bool isHyperV)
        {
            var job = new RestoreJob();

            // The as-cast yields null when the tree selection is not a RestoreMediaViewModel,
            // which leads to the empty-job result.
            var selectedRestoreMedia = this.restoreFilesPage.RestoreFilesTreeListView.SelectedItem as RestoreMediaViewModel;
            // This content is set by OnNextButtonClick when virtualization is enabled, so it is
            // null if that path never ran.
            var restoreDestinationSettings = this.restoreSettingsPage.ccVirtualMachineRestoreSettings.Content as RestoreDestinationSettings;

            if (restoreDestinationSettings != null)
            {
                var destinationSettingsContext = restoreDestinationSettings.RestoreJobSettingsViewModel;

                // The static hypervisors view model supplies the default hypervisor for both
                // Hyper-V and VMware jobs.
                var selectedHyperVisor = HypervisorsViewModel.SelectedHyperVisor;
                // Only a Hyper-V restore to an alternate location replaces that default with the
                // hypervisor chosen on the destination page; the radio's nullable value must be
                // exactly true.
                if (IsHyperV && restoreDestinationSettings.rbRestoreToAlternateLocation.IsChecked == true)
                {
                    selectedHyperVisor = restoreDestinationSettings.RestoreJobSettingsViewModel.SelectedHyperVisor;
                }

                // The same name is used for the job and for the destination machine.
                var virtualMachineName = destinationSettingsContext.VirtualMachineName;

                if (selectedRestoreMedia != null)
                {
                    // The backup job id comes from the virtual machine media, while the path comes
                    // from its parent media's device location.
                    var backupJobId = selectedRestoreMedia.VirtualMachineRestoreMedia.BackupJobId;
                    var deviceLocation = selectedRestoreMedia.ParentRestoreMedia.RestoreMedia.DeviceLocation;

                    // Callers pass the static IsHyperV here, so this branch and the check above
                    // agree.
                    if (isHyperV)
                    {
                        // The hypervisor's name, id, address and credentials are copied field by
                        // field into a new HyperVHypervisor. The VHD folder comes from the
                        // destination settings.
                        job = new HyperVVirtualMachineFileLevelRestoreJob()
                                  {
                                      Name = virtualMachineName,
                                      Source = new VirtualMachineFileLevelRestoreSource { BackupJobId = backupJobId, Path = new LocalPath { Path = deviceLocation } },
                                      Destination =
                                          new HyperVVirtualMachineFileLevelRestoreDestination()
                                              {
                                                  Hypervisor =
                                                      new HyperVHypervisor()
                                                          {
                                                              Name = selectedHyperVisor.Name,
                                                              HypervisorId = selectedHyperVisor.HypervisorId,
                                                              Address = selectedHyperVisor.Address,
                                                              UserName = selectedHyperVisor.UserName,
                                                              Password = selectedHyperVisor.Password
                                                          },
                                                  VhdFolderPath = destinationSettingsContext.VHDFolderPath,
                                                  VirtualMachineName = virtualMachineName
                                              },
                                          RunAs = this.GetRunAsUserType(),
                                  };
                    }
                    else
                    {
                        // A missing datastore is replaced with an empty one so reading Name does
                        // not throw; the job then carries whatever Name a new VirtualDatastore
                        // has.
                        var selectedDataStore = destinationSettingsContext.SelectedDataStore ?? new VirtualDatastore();

                        // Same shape as the Hyper-V job, but it targets a datastore and a
                        // datacenter folder instead of a VHD folder and leaves TransportModes
                        // null.
                        job = new VMwareVirtualMachineFileLevelRestoreJob()
                                  {
                                      Name = virtualMachineName,
                                      Source =
                                          new VirtualMachineFileLevelRestoreSource() { BackupJobId = backupJobId, Path = new LocalPath { Path = deviceLocation } },
                                      Destination =
                                          new VMwareVirtualMachineFileLevelRestoreDestination()
                                              {
                                                  Hypervisor =
                                                      new VMwareHypervisor()
                                                          {
                                                              Name = selectedHyperVisor.Name,
                                                              HypervisorId = selectedHyperVisor.HypervisorId,
                                                              Address = selectedHyperVisor.Address,
                                                              UserName = selectedHyperVisor.UserName,
                                                              Password = selectedHyperVisor.Password
                                                          },
                                                  VirtualDatastoreName = selectedDataStore.Name,
                                                  VirtualMachineName = virtualMachineName,
                                                  VirtualDatacenterFolderPath = restoreDestinationSettings.RestoreJobSettingsViewModel.DestinationVirtualMachinesViewModel.DestinationDataCenterFolderPath
                                              },
                                      TransportModes = null,
                                      RunAs = this.GetRunAsUserType()
                                  };
                    }
                }
            }

            // The result is an empty RestoreJob when no destination settings or media were found.
            return job;
        }

        /// <summary>
        /// Reads every settings tab into a RestorePolicySettings, adds the checked file selections
        /// and the selected media, and returns a policy. Each IsChecked.Value throws if that
        /// checkbox is in the indeterminate state.
        /// </summary>
        private RestorePolicy GetRestorePolicyFromControls()
        {
            // Despite its name, this variable is the policy that gets returned.
            var job = new RestorePolicy();
            // Each date bound is sent only when its checkbox is checked, otherwise null. The
            // numeric email fields are parsed from text with ToNullableInt32.
            var settings = new RestorePolicySettings()
                               {
                                   DateAccessedEnd = this.restoreSettingsPage.filterSettings.cbAccessedTo.IsChecked.Value ? this.restoreSettingsPage.filterSettings.dpAccessedTo.SelectedValue : (DateTime?)null,
                                   DateAccessedStart = this.restoreSettingsPage.filterSettings.cbAccessedFrom.IsChecked.Value ? this.restoreSettingsPage.filterSettings.dpAccessedFrom.SelectedValue : (DateTime?)null,
                                   DateCreatedEnd = this.restoreSettingsPage.filterSettings.cbCreatedTo.IsChecked.Value ? this.restoreSettingsPage.filterSettings.dpCreatedTo.SelectedValue : (DateTime?)null,
                                   DateCreatedStart = this.restoreSettingsPage.filterSettings.cbCreatedFrom.IsChecked.Value ? this.restoreSettingsPage.filterSettings.dpCreatedFrom.SelectedValue : (DateTime?)null,
                                   DateModifiedEnd = this.restoreSettingsPage.filterSettings.cbModifiedTo.IsChecked.Value ? this.restoreSettingsPage.filterSettings.dpModifiedTo.SelectedValue : (DateTime?)null,
                                   DateModifiedStart = this.restoreSettingsPage.filterSettings.cbModifiedFrom.IsChecked.Value ? this.restoreSettingsPage.filterSettings.dpModifiedFrom.SelectedValue : (DateTime?)null,
                                   EmailLog = this.restoreSettingsPage.notificationSettings.cbEmailLog.IsChecked.Value,
                                   EmailLogAttachment = this.restoreSettingsPage.notificationSettings.cbAttachLog.IsChecked.Value,
                                   EmailRetries = this.restoreSettingsPage.notificationSettings.EmailSettings.tbRetries.ContentText.ToNullableInt32(),
                                   EmailTimeout = this.restoreSettingsPage.notificationSettings.EmailSettings.tbTimeout.ContentText.ToNullableInt32(),
                                   EmailSendCc = this.restoreSettingsPage.notificationSettings.EmailSettings.tbRecipientsCC.Text,
                                   EmailSendFrom = this.restoreSettingsPage.notificationSettings.EmailSettings.tbEmailAddress.Text,
                                   EmailSendName = this.restoreSettingsPage.notificationSettings.EmailSettings.tbName.Text,
                                   EmailSendTo = this.restoreSettingsPage.notificationSettings.EmailSettings.tbRecipientsTo.Text,
                                   EmailSMTPAuthenticate = this.restoreSettingsPage.notificationSettings.EmailSettings.cbRequiresAuthentication.IsChecked,
                                   EmailSMTPHost = this.restoreSettingsPage.notificationSettings.EmailSettings.tbSMTPServerAddress.Text,
                                   EmailSMTPPassword = this.restoreSettingsPage.notificationSettings.EmailSettings.tbPassword.Password,
                                   EmailSMTPPort = this.restoreSettingsPage.notificationSettings.EmailSettings.tbSMTPServerPort.ContentText.ToNullableInt32(),
                                   EmailUseSsl = this.restoreSettingsPage.notificationSettings.EmailSettings.cbUseSSL.IsChecked,
                                   EmailSMTPUserName = this.restoreSettingsPage.notificationSettings.EmailSettings.tbUsername.Text
                               };
            // The exclude grid must hold rows named exactly "Read-Only", "Hidden" and "System";
            // First throws if one is missing, and a null ItemsSource or wrong collection type
            // fails here too.
            var files = this.restoreSettingsPage.filterSettings.gvExcludeFiles.ItemsSource as ObservableCollection<ExcludeFileAttributeViewModel>;
            // Builds a bit mask, one bit per checked row: Read-Only 0x1, Hidden 0x2, System 0x4.
            // For example, Hidden and System checked gives 0x2 | 0x4 = 0x6.
            settings.ExcludeAttributes =
                    (ExcludeAttributes)
                    ((files.First(x => x.Name == "Read-Only").IsChecked ? 0x1 : 0x0) |
                     (files.First(x => x.Name == "Hidden").IsChecked ? 0x2 : 0x0) |
                     (files.First(x => x.Name == "System").IsChecked ? 0x4 : 0x0));

            // The maximum size is only written when its checkbox is checked. Otherwise FileSizeMax
            // keeps its default.
            if (this.restoreSettingsPage.filterSettings.cbSizeTo.IsChecked.Value)
            {
                var valueTo = this.restoreSettingsPage.filterSettings.tbSizeTo.Value.ToNullableLong();
                if (valueTo != null)
                {
                    // The entered number is multiplied by the integer in the unit ComboBoxItem's
                    // Tag. For example, 5 with a Tag of "1024" gives 5120; a non-numeric Tag makes
                    // long.Parse throw.
                    valueTo = valueTo * long.Parse(((this.restoreSettingsPage.filterSettings.cbbSizeTo.SelectedValue as ComboBoxItem).Tag).ToString());
                }
                // A checked box with an empty or unparsable value stores null.
                settings.FileSizeMax = valueTo;
            }
            // Same rule as the maximum, using the "from" controls for FileSizeMin.
            if (this.restoreSettingsPage.filterSettings.cbSizeFrom.IsChecked.Value)
            {
                var valueFrom = this.restoreSettingsPage.filterSettings.tbSizeFrom.Value.ToNullableLong();
                if (valueFrom != null)
                {
                    // Uses the "from" unit combo box's Tag as the multiplier, as above.
                    valueFrom = valueFrom * long.Parse(((this.restoreSettingsPage.filterSettings.cbbSizeFrom.SelectedValue as ComboBoxItem).Tag).ToString());
                }
                settings.FileSizeMin = valueFrom;
            }


            // A disabled wildcard stores an empty string, not null, so the mask is always set.
            if (this.restoreSettingsPage.filterSettings.cbEnableExcludeWildcard.IsChecked.Value)
            {
                settings.ExcludeMask = this.restoreSettingsPage.filterSettings.tbExcludeWildcard.Text;
            }
            else
            {
                settings.ExcludeMask = string.Empty;
            }

            // Same empty-string rule for the include mask.
            if (this.restoreSettingsPage.filterSettings.cbEnableIncludeWildcard.IsChecked.Value)
            {
                settings.IncludeMask = this.restoreSettingsPage.filterSettings.tbIncludeWildcard.Text;
            }
            else
            {
                settings.IncludeMask = string.Empty;
            }

            // The first checked radio button picks the notify option; if none is checked the
            // default stays.
            if (this.restoreSettingsPage.notificationSettings.rbEmailAlways.IsChecked.Value)
            {
                settings.LogNotifyOption = LogNotifyOption.LogNotifyAlways;
            }
            else if (this.restoreSettingsPage.notificationSettings.rbEmailOnErrors.IsChecked.Value)
            {
                settings.LogNotifyOption = LogNotifyOption.LogNotifyOnErrors;
            }
            else if (this.restoreSettingsPage.notificationSettings.rbEmailOnErrorsWarnings.IsChecked.Value)
            {
                settings.LogNotifyOption = LogNotifyOption.LogNotifyOnErrorsAndWarnings;
            }
            else if (this.restoreSettingsPage.notificationSettings.rbEmailOnMessagesErrorsWarnings.IsChecked.Value)
            {
                settings.LogNotifyOption = LogNotifyOption.LogNotifyOnAll;
            }

            // The log level follows the same first-checked rule.
            if (this.restoreSettingsPage.notificationSettings.rbDetail.IsChecked.Value)
            {
                settings.LogWriteOption = LogMode.LogDetailed;
            }
            else if (this.restoreSettingsPage.notificationSettings.rbNone.IsChecked.Value)
            {
                settings.LogWriteOption = LogMode.LogNone;
            }
            else if (this.restoreSettingsPage.notificationSettings.rbSummary.IsChecked.Value)
            {
                settings.LogWriteOption = LogMode.LogSummary;
            }
            // Plain checkbox values; each throws if its box is indeterminate.
            settings.PrintLog = this.restoreSettingsPage.notificationSettings.cbPrintLog.IsChecked.Value;
            settings.RestoreACL = this.restoreSettingsPage.cbRestoreACLFilePermissions.IsChecked.Value;
            settings.RestoreEmptyFolders = this.restoreSettingsPage.cbRestoreEmptyFolders.IsChecked.Value;

            // The overwrite mode follows the checked radio button in this order; none checked
            // keeps the default.
            if (this.restoreSettingsPage.rbDoNotOverwriteExistingFiles.IsChecked.Value)
            {
                settings.RestoreFileExist = OverWriteMode.DoNotOverWrite;
            }
            else if (this.restoreSettingsPage.rbOverwriteExistingFiles.IsChecked.Value)
            {
                settings.RestoreFileExist = OverWriteMode.PromptForOverwrite;
            }
            else if (this.restoreSettingsPage.rbOverwriteExistingFilesIfOlder.IsChecked.Value)
            {
                settings.RestoreFileExist = OverWriteMode.OverWriteIfOlder;
            }

            // For agents at 16.1 or higher, finalize is always KeepFiles and the checkbox is not
            // read.
            if (this.BackupClientVersionNumberV16Dot1EqualToAndOrHigher)
            {
                // Ignore this setting
                settings.RestoreFinalize = RestoreFinalizeDatabase.KeepFiles;
            }
            else
            {
                // Older agents take the choice from the finalize checkbox.
                if (this.restoreSettingsPage.cbFinalizeDatabaseRestore.IsChecked.Value)
                {
                    settings.RestoreFinalize = RestoreFinalizeDatabase.Finalize;
                }
                else
                {
                    settings.RestoreFinalize = RestoreFinalizeDatabase.KeepFiles;
                }
            }

            // This choice is overwritten two lines below.
            if (this.restoreSettingsPage.rbRestoreToOriginalLocation.IsChecked.Value)
            {
                settings.RestoreLocation = RestoreLocation.OriginalLocation;
            }
            else if (this.restoreSettingsPage.rbRestoreToAlternateLocation.IsChecked.Value)
            {
                settings.RestoreLocation = RestoreLocation.AlternateLocation;
            }

            settings.RestoreRedirect = this.restoreSettingsPage.tbAlternateRestoreLocation.Text;
            // Final value: AlternateLocation only when that radio is checked, otherwise
            // OriginalLocation, whatever the branch above set.
            settings.RestoreLocation = this.restoreSettingsPage.rbRestoreToAlternateLocation.IsChecked.Value ? RestoreLocation.AlternateLocation : RestoreLocation.OriginalLocation;
            // The key is held by the files page and passed on as it is.
            settings.SecretKey = this.restoreFilesPage.SecretKey;
            // The "do not process" radio maps to Report; any other state maps to RemoveFile.
            settings.VirusAction = this.restoreSettingsPage.antiVirusSettings.rbDoNotProcessInfectedFile.IsChecked.Value ? VirusInfectedFileAction.Report : VirusInfectedFileAction.RemoveFile;
            settings.VirusEnabled = this.restoreSettingsPage.antiVirusSettings.cbEnableVirusScanning.IsChecked.Value;
            settings.RunAfter = this.restoreSettingsPage.customCommandsSettings.tbExecuteAfter.Text;
            settings.RunAsDomain = this.restoreSettingsPage.runAsSettings.tbDomainName.Text;
            settings.RunAsLoggedIn = this.restoreSettingsPage.runAsSettings.rbRunAsLoggedInUser.IsChecked.Value;
            // This second assignment decides the value: RunAsLoggedIn is true whenever the
            // specific-user radio is not checked.
            settings.RunAsLoggedIn = !this.restoreSettingsPage.runAsSettings.rbRunAsSpecificUser.IsChecked.Value;
            // The password goes into the settings in plain form here; the whole settings object
            // passes through PolicySettingEncryption below.
            settings.RunAsPassword = this.restoreSettingsPage.runAsSettings.tbPassword.Password;
            settings.RunAsUser = this.restoreSettingsPage.runAsSettings.tbRunAsUserName.Text;
            settings.RunBefore = this.restoreSettingsPage.customCommandsSettings.tbExecuteBefore.Text;
            settings.NetworkCredentialsDomain = this.restoreSettingsPage.networkCredentialsSettings.tbDomainName.Text;
            settings.NetworkCredentialsUser = this.restoreSettingsPage.networkCredentialsSettings.tbUserName.Text;
            settings.NetworkCredentialsPassword = this.restoreSettingsPage.networkCredentialsSettings.tbPassword.Password;

            // Each checked item in the browser becomes one selection with SelectionType "+". With
            // nothing checked the list is empty.
            var items = this.restoreFilesPage.FileSystemBrowser.GetCheckedItems();
            var selections = new ObservableCollection<BasePolicySelection>();
            foreach(var item in items)
            {
                selections.Add(new BasePolicySelection { Path = item.Path, SelectionType = "+" });
            }
            job.Selections = selections;      

            // The selected tree item must be a RestoreMediaViewModel; otherwise the cast gives
            // null and the next line throws.
            var restoreMedia = this.restoreFilesPage.RestoreFilesTreeListView.SelectedItem as RestoreMediaViewModel;
            job.Media = restoreMedia.ParentRestoreMedia.RestoreMedia;
            job.SessionName = restoreMedia.Name;
            // The settings are attached only after passing through PolicySettingEncryption.
            job.Settings = PolicySettingEncryption.EncryptPolicySetting(settings);

            return job;
        }

        /// <summary>
        /// The next button to go events control
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnNextButtonClick(object sender, RoutedEventArgs e)
        {
            // The busy state stays on until ValidateCompleted clears it or the window closes.
            this.busyIndicator.IsBusy = true;

            // When Enter triggers this handler, e is null, so the Next button itself is used. On a
            // click the original source must be a Button, or nothing happens.
            var nextButton = (e != null ? e.OriginalSource : this.btnNext) as Button;

            if (nextButton != null)
            {
                string content = nextButton.Content.ToString();
                // The last page is recognized by the "Finish" text that ShowWizardStep writes.
                bool lastPage = content.Equals("Finish");

                if (this.Pages[this.index] is WizardPage wizardPage)
                {
                    // Validation finishes later in ValidateCompleted. The code below runs at once,
                    // before the result is known, whether or not the page turns out valid.
                    wizardPage.ValidateAsync(sender);

                    // Runs when leaving the files page with virtualization on, and sets up the
                    // destination settings that the final job build reads.
                    if (IsVirtualizationEnabled && lastPage == false)
                    {
                        this.restoreSettingsPage.virtualMachineRestoreTab.IsEnabled = true;

                        // The destination view model is built from the static media and machine
                        // view models, with a new client factory.
                        var viewModel = new RestoreDestinationSettingsViewModel(
                                                                                RestoreMediaViewModel,
                                                                                VirtualMachinesViewModel,
                                                                                DestinationVirtualMachinesViewModel,
                                                                                new ManagementServiceClientFactory());

                        // The destination view model needs the agent's id.
                        viewModel.AgentGuid = this.Agent.AgentGuid;

                        // A new destination control replaces any earlier one on every Next from
                        // the first page, so earlier destination choices are not kept.
                        this.restoreSettingsPage.ccVirtualMachineRestoreSettings.Content = new RestoreDestinationSettings(RestoreMediaViewModel, VirtualMachinesViewModel, viewModel);

                        var restoreSettingsPage = this.restoreSettingsPage.ccVirtualMachineRestoreSettings.Content as RestoreDestinationSettings;

                        // VirtualMachinesViewModel and its SelectedMachine must be set, or this
                        // throws; the text box is filled only when the name is not null.
                        if (VirtualMachinesViewModel.SelectedMachine.Name != null)
                        {
                            restoreSettingsPage.txtVirtualMachine.Text = VirtualMachinesViewModel.SelectedMachine.Name;
                        }

                        // The original and alternate location choices appear only for Hyper-V; for
                        // VMware both are collapsed.
                        restoreSettingsPage.rbRestoreToAlternateLocation.Visibility = !IsHyperV ? Visibility.Collapsed : Visibility.Visible;
                        restoreSettingsPage.rbRestoreToOriginalLocation.Visibility = !IsHyperV ? Visibility.Collapsed : Visibility.Visible;

                        // Passing false disables the file-restore tabs, leaving the virtual
                        // machine tab as the one to use.
                        this.DisableRestoreTabsForVirtualization(false);
                    }
                    else
                    {
                        // Also reached on the Finish click with virtualization on, which disables
                        // the virtual machine tab and re-enables the other tabs.
                        this.restoreSettingsPage.virtualMachineRestoreTab.IsEnabled = false;
                        this.DisableRestoreTabsForVirtualization(true);
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsEnabled on six settings tabs to the argument, so false disables them. Passing
        /// true also re-enables the network credentials tab even when the Loaded handler had
        /// disabled it.
        /// </summary>
        private void DisableRestoreTabsForVirtualization(bool isEnabled)
        {
            this.restoreSettingsPage.restore.IsEnabled = isEnabled;
            this.restoreSettingsPage.filtersTab.IsEnabled = isEnabled;
            this.restoreSettingsPage.antiVirusTab.IsEnabled = isEnabled;
            this.restoreSettingsPage.customCommandsTab.IsEnabled = isEnabled;
            this.restoreSettingsPage.notificationTab.IsEnabled = isEnabled;
            this.restoreSettingsPage.networkCredentialsTab.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Handles validation results from both pages. It acts on the page at the current index, so
        /// index must not change between starting validation and this callback.
        /// </summary>
        private void ValidateCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var page = this.Pages[this.index];
            // Reference equality with the settings page marks the final step.
            var lastPage = page == this.restoreSettingsPage;
            // A failed validation call clears busy and reports the error only while the window is
            // still open.
            if (e.Error != null)
            {
                this.busyIndicator.IsBusy = false;
                if (this.IsOpen)
                {
                    WcfExceptions.HandleWcfException(e.Error);
                }
            }
            else
            {
                // Results of any other type are ignored, and the busy state is left as it is.
                if (e.Result is WizardPageValidationResult result)
                {
                    // An invalid page on an open window shows all messages in one alert. An
                    // invalid page on a closed window falls through to the busy reset below.
                    if (!result.IsValid && this.IsOpen)
                    {
                        this.busyIndicator.IsBusy = false;
                        var errorMessage = result.ErrorMessages.ToMultilineString();
                        RadWindow.Alert(errorMessage);
                    }
                    else if (result.IsValid && IsVirtualizationEnabled)
                    {
                        // Virtualization mode submits a virtual machine job instead of a file
                        // policy.
                        if (lastPage)
                        {
                            // The job is built from the destination controls set up during Next,
                            // then handed to the view model with the agent id before the window
                            // closes.
                            RestoreJobViewModel.StartRestoreJob(this.PopulateRestoreJobDataFromControls(IsHyperV), this.Agent.AgentGuid);

                            this.DialogResult = true;
                            this.Close();
                        }

                        // The local lastPage value is unchanged by Close, so this only advances
                        // when the first branch did not run.
                        if (!lastPage)
                        {
                            this.index++;
                            this.ShowWizardStep();
                        }
                    }
                    else if (result.IsValid)
                    {
                        // Without virtualization, the last page sends the file restore policy to
                        // the service asynchronously.
                        if (lastPage)
                        {
                            // The busy text changes while the request is pending.
                            this.busyIndicator.BusyContent = ApplicationStrings.BusyIndicatorSavingBackupPolicy;
                            var restorePolicy = this.GetRestorePolicyFromControls();

                            var clientfactory = new ManagementServiceClientFactory();
                            var client = clientfactory.Create();

                            // The handler is declared as null first so the lambda can refer to
                            // itself and unsubscribe.
                            EventHandler<StartRestoreJobCompletedEventArgs> StartRestoreJobCompleted = null;
                            StartRestoreJobCompleted = (s, e2) =>
                                {
                                    // Unsubscribing first means this handler runs at most once for
                                    // this client.
                                    client.StartRestoreJobCompleted -= StartRestoreJobCompleted;
                                    if (e2.Error != null)
                                    {
                                        this.busyIndicator.IsBusy = false;
                                        if (this.IsOpen)
                                        {
                                            WcfExceptions.HandleWcfException(e2.Error);
                                        }
                                    }
                                    else
                                    {
                                        this.busyIndicator.IsBusy = false;

                                        // If the user closed the window while waiting, no dialog
                                        // result is set.
                                        if (!this.IsOpen)
                                        {
                                            return;
                                        }

                                        this.DialogResult = true;
                                        this.Close();
                                    }
                                };

                            client.StartRestoreJobCompleted += StartRestoreJobCompleted;
                            // The reply comes back in the handler above, which clears the busy
                            // state.
                            client.StartRestoreJobAsync(this.Agent.AgentGuid, restorePolicy);
                        }
                        else
                        {
                            // A valid non-final page simply moves forward, from the files page to
                            // the settings page.
                            this.index++;
                            this.ShowWizardStep();
                        }
                    }

                    // Clears the busy state on every validation-result path except while the
                    // restore job call is still pending.
                    if (!(result.IsValid && lastPage && !IsVirtualizationEnabled))
                    {
                        // For example, with virtualization on and the last page valid, the
                        // condition holds and busy is cleared even though the window was already
                        // closed.
                        this.busyIndicator.IsBusy = false;
                    }
                }
            }
        }

        /// <summary>
        /// The cancel button to event control
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Cancel closes with a false result and submits nothing.
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// The rad window key up event control
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private void OnRadWindowKeyUp(object sender, KeyEventArgs e)
        {
            // Enter anywhere in the window acts as Next, including on the last page where Next
            // reads Finish.
            if (e.Key == Key.Enter)
            {
                // Null arguments make OnNextButtonClick fall back to btnNext and pass a null
                // sender to ValidateAsync.
                this.OnNextButtonClick(null, null);
            }
        }
        #endregion
    }
}
