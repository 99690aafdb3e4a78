#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using ManagementServer.Assets.Resources;
using ManagementServer.ManagementService;
using MibeRex.Backup.ViewModel;

#endregion

namespace ManagementServer.ViewModel.Virtualization
{
    /// <summary>
    ///     The class would raises the PropertyChangedEvent when the states of object
    ///     changes.It implements <see cref="INotifyPropertyChanged" /> and notifies
    ///     clients that a property value has changed.
    /// </summary>
    public class SingleFileRestorableBackupSettingsViewModel : INotifyPropertyChanged
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of
        ///     the <see cref="SingleFileRestorableBackupSettingsViewModel" /> class.
        /// </summary>
        public SingleFileRestorableBackupSettingsViewModel(WizardAction action, bool isHyperV)
        {
            // The dictionary must exist before FillBackupTypes adds to it, and it must be filled
            // before the Single lookup below.
            this.backupTypes = new Dictionary<VirtualMachineFileLevelBackupType, string>();
            this.FillBackupTypes();
            if(isHyperV)
            {
                // The field already starts false, so this assignment raises no PropertyChanged on
                // a new instance.
                this.EnableChangeBlockTracking = false;
            }
            if (action == WizardAction.Create)
            {
                // Single throws InvalidOperationException if Full is not a key, so Full must stay
                // in FillBackupTypes. SelectedBackupType is not set here and stays null.
                this.SelectedBackupTypeItem =
                    this.backupTypes.Single(x => x.Key == VirtualMachineFileLevelBackupType.Full);
                // AreRetentionSettingsChecked starts false, so assigning false to it below returns
                // early and never sets this label. The label has to be assigned directly here.
                this.RetentionSettingsContent = ApplicationStrings.RetentionOn;
                this.IsEnableRetentionSettings = true;
                this.AreRetentionSettingsChecked = false;
                this.IsEnableNoOfGenerationsToKeep = false;
                this.IsEnableDayOldsToKeep = false;
                // New jobs start with three generations and three days. When editing, both counts
                // stay 0.
                this.NoOfGenerationsToKeep = 3;
                this.DaysOldToKeep = 3;
            }
            else
            {
                // When editing, retention cannot be changed here. The label stays null and all
                // retention flags stay false.
                this.IsEnableRetentionSettings = false;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets or sets a value indicating whether AreRetentionSettingsChecked.
        /// </summary>
        public bool AreRetentionSettingsChecked
        {
            get
            {
                return this.areRetentionSettingsChecked;
            }

            set
            {
                // The early return also skips the label and enable flags below, so assigning false
                // on a new instance changes nothing.
                if (this.areRetentionSettingsChecked == value)
                {
                    return;
                }

                this.areRetentionSettingsChecked = value;
                this.OnPropertyChanged("AreRetentionSettingsChecked");

                // The label offers the opposite of the current state: checked shows RetentionOff,
                // and unchecked shows RetentionOn.
                this.RetentionSettingsContent = value ? ApplicationStrings.RetentionOff : ApplicationStrings.RetentionOn;

                // Order matters here. Setting days to true first turns generations off, and
                // setting generations to true then turns days off again. A checked box therefore
                // ends with generations enabled and days disabled. Swapping these two lines would
                // leave days enabled instead. Unchecking turns both off.
                this.IsEnableDayOldsToKeep = value;
                this.IsEnableNoOfGenerationsToKeep = value;
                // These two option flags follow the checkbox exactly, and nothing else in this
                // class sets them.
                this.IsEnableOptionToChooseDaysOldToKeep = value;
                this.IsEnableOptionToChooseNoOfGenerationsToKeep = value;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating
        ///     whether to have IsEnableOptionToChooseDaysOldToKeep
        /// </summary>
        public bool IsEnableOptionToChooseDaysOldToKeep
        {
            get
            {
                return this.isEnableOptionToChooseDaysOldToKeep;
            }

            set
            {
                if (this.isEnableOptionToChooseDaysOldToKeep == value)
                {
                    return;
                }

                this.isEnableOptionToChooseDaysOldToKeep = value;
                this.OnPropertyChanged("IsEnableOptionToChooseDaysOldToKeep");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether
        ///     to have IsEnableOptionToChooseNoOfGenerationsToKeep
        /// </summary>
        public bool IsEnableOptionToChooseNoOfGenerationsToKeep
        {
            get
            {
                return this.isEnableOptionToChooseNoOfGenerationsToKeep;
            }

            set
            {
                if (this.isEnableOptionToChooseNoOfGenerationsToKeep == value)
                {
                    return;
                }

                this.isEnableOptionToChooseNoOfGenerationsToKeep = value;
                this.OnPropertyChanged("IsEnableOptionToChooseNoOfGenerationsToKeep");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to have IsEnableRetentionSettings
        /// </summary>
        public bool IsEnableRetentionSettings
        {
            get
            {
                return this.isEnableRetentionSettings;
            }

            set
            {
                if (this.isEnableRetentionSettings == value)
                {
                    return;
                }

                this.isEnableRetentionSettings = value;
                this.OnPropertyChanged("IsEnableRetentionSettings");
            }
        }

        /// <summary>
        ///     Gets or sets the RetentionSettingsContent.
        /// </summary>
        public string RetentionSettingsContent
        {
            get
            {
                return this.retentionSettingsContent;
            }

            set
            {
                // Static string.Equals compares ordinally and accepts null on either side, so
                // replacing null with null raises nothing.
                if (string.Equals(this.retentionSettingsContent, value))
                {
                    return;
                }

                this.retentionSettingsContent = value;
                this.OnPropertyChanged("RetentionSettingsContent");
            }
        }

        /// <summary>
        ///     Gets or sets the DaysOldToKeep.
        /// </summary>
        public int DaysOldToKeep
        {
            get
            {
                return this.daysOldToKeep;
            }

            set
            {
                if (this.daysOldToKeep == value)
                {
                    return;
                }

                this.daysOldToKeep = value;
                this.OnPropertyChanged("DaysOldToKeep");
            }
        }

        /// <summary>
        ///     Gets or sets the number of generations to keep.
        /// </summary>
        public int NoOfGenerationsToKeep
        {
            get
            {
                return this.noOfGenerationsToKeep;
            }

            set
            {
                if (this.noOfGenerationsToKeep == value)
                {
                    return;
                }

                this.noOfGenerationsToKeep = value;
                this.OnPropertyChanged("NoOfGenerationsToKeep");
            }
        }

        /// <summary>
        ///     Gets or sets the selected backup type.
        /// </summary>
        public string SelectedBackupType
        {
            get
            {
                return this.selectedBackupType;
            }

            set
            {
                // The same null-safe ordinal comparison applies here. Nothing in this class keeps
                // this string in step with SelectedBackupTypeItem.
                if (string.Equals(this.selectedBackupType, value))
                {
                    return;
                }

                this.selectedBackupType = value;
                this.OnPropertyChanged("SelectedBackupType");
            }
        }

        /// <summary>
        ///     Gets or sets SelectedBackupTypeItem.
        /// </summary>
        public KeyValuePair<VirtualMachineFileLevelBackupType, string> SelectedBackupTypeItem
        {
            get
            {
                return this.selectedBackupTypeItem;
            }

            set
            {
                // Unlike the other setters, this one has no equality check, so assigning the same
                // pair still raises PropertyChanged.
                this.selectedBackupTypeItem = value;
                this.OnPropertyChanged("SelectedBackupTypeItem");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether
        ///     to have IsEnableNoOfGenerationsToKeep
        /// </summary>
        public bool IsEnableNoOfGenerationsToKeep
        {
            get
            {
                return this.isEnableNoOfGenerationsToKeep;
            }

            set
            {
                if (this.isEnableNoOfGenerationsToKeep == value)
                {
                    return;
                }

                this.isEnableNoOfGenerationsToKeep = value;
                this.OnPropertyChanged("IsEnableNoOfGenerationsToKeep");

                // Only turning this on switches the day option off, and only turning days on
                // switches this off. Turning either one off never touches the other, and the
                // equality check above also ends the chain, so the two setters cannot recurse
                // endlessly.
                if (value)
                {
                    this.IsEnableDayOldsToKeep = false;
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to have IsEnableDayOldsToKeep
        /// </summary>
        public bool IsEnableDayOldsToKeep
        {
            get
            {
                return this.isEnableDayOldsToKeep;
            }

            set
            {
                if (this.isEnableDayOldsToKeep == value)
                {
                    return;
                }

                this.isEnableDayOldsToKeep = value;
                this.OnPropertyChanged("IsEnableDayOldsToKeep");

                // This mirrors the rule in IsEnableNoOfGenerationsToKeep. Both options may be off,
                // but after either setter finishes they are never both on.
                if (value)
                {
                    this.IsEnableNoOfGenerationsToKeep = false;
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to have EnableChangeBlockTracking
        /// </summary>
        public bool EnableChangeBlockTracking
        {
            get
            {
                return this.enableChangeBlockTracking;
            }

            set
            {
                if (this.enableChangeBlockTracking == value)
                {
                    return;
                }

                this.enableChangeBlockTracking = value;
                // Nothing in this class links this flag to ChangeBlockTrackingState; each one is
                // set on its own.
                this.OnPropertyChanged("EnableChangeBlockTracking");
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to have ChangeBlockTrackingState
        /// </summary>
        public bool ChangeBlockTrackingState
        {
            get
            {
                return this.changeBlockTrackingState;
            }

            set
            {
                if (this.changeBlockTrackingState == value)
                {
                    return;
                }

                this.changeBlockTrackingState = value;
                this.OnPropertyChanged("ChangeBlockTrackingState");
            }
        }

        /// <summary>
        ///     Gets the BackupTypes.
        /// </summary>
        public Dictionary<VirtualMachineFileLevelBackupType, string> BackupTypes
        {
            get
            {
                // This returns the live dictionary, so a caller that adds or removes entries
                // changes the types this view model offers.
                return this.backupTypes;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        ///     The value indicates whether the retention setting
        ///     is enabled.
        /// </summary>
        private bool isEnableRetentionSettings;

        /// <summary>
        ///     The state of enabling no of generations to keep radio button.
        /// </summary>
        private bool isEnableNoOfGenerationsToKeep;

        /// <summary>
        ///     The state of enabling days old to keep radio button.
        /// </summary>
        private bool isEnableDayOldsToKeep;

        /// <summary>
        ///     The indicator of whether the retensionr setting options are checked.
        /// </summary>
        private bool areRetentionSettingsChecked;

        /// <summary>
        ///     The enable option to choose days you want to keep.
        /// </summary>
        private bool isEnableOptionToChooseDaysOldToKeep;

        /// <summary>
        ///     The enable option to choose number of generations to keep.
        /// </summary>
        private bool isEnableOptionToChooseNoOfGenerationsToKeep;

        /// <summary>
        ///     The value showing the content on retention setting button.
        /// </summary>
        private string retentionSettingsContent;

        /// <summary>
        ///     The number of generations to keep.
        /// </summary>
        private int noOfGenerationsToKeep;

        /// <summary>
        ///     The day of the old to keep.
        /// </summary>
        private int daysOldToKeep;

        private readonly Dictionary<VirtualMachineFileLevelBackupType, string> backupTypes;

        private string selectedBackupType;

        private KeyValuePair<VirtualMachineFileLevelBackupType, string> selectedBackupTypeItem;

        /// <summary>
        ///     The value indicating whether to show Change Block Tracking
        /// </summary>
        private bool enableChangeBlockTracking;

        /// <summary>
        ///     The value indicating the state of Change Block Tracking
        /// </summary>
        private bool changeBlockTrackingState;

        #endregion

        #region Public Events

        /// <summary>
        ///     The notification of PropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (s, e) => { };

        #endregion

        #region Public Methods

        /// <summary>
        ///     The method to fill the backup types.
        /// </summary>
        public void FillBackupTypes()
        {
            // Add throws ArgumentException on a duplicate key, so calling this method a second
            // time on the same instance fails at this first line.
            this.backupTypes.Add(VirtualMachineFileLevelBackupType.Differential, ApplicationStrings.Differential);
            this.backupTypes.Add(VirtualMachineFileLevelBackupType.Incremental, ApplicationStrings.Incremental);
            this.backupTypes.Add(VirtualMachineFileLevelBackupType.Full, ApplicationStrings.Full);
        }

        #endregion

        #region Methods

        /// <summary>
        ///     The method would raise the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">
        ///     The property Name.
        /// </param>
        protected void OnPropertyChanged(string propertyName)
        {
            // PropertyChanged starts with an empty handler that cannot be unsubscribed from
            // outside, so it is never null here and the call needs no check.
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
