/*
 * Code-behind for a WPF user control showing single-file-restorable backup settings; after
 * construction, BindData attaches a view model, fills the backup type combo box and sets the data
 * context.
 */
using ManagementServer.ViewModel.Virtualization;
using System.Windows.Controls;



namespace ManagementServer.Views.Wizards.Virtualization.Settings
{
    public partial class SingleFileRestorableBackupSettings : UserControl
    {
        public SingleFileRestorableBackupSettings()
        {
            // Required to initialize variables

            InitializeComponent();
        }

        public SingleFileRestorableBackupSettingsViewModel SingleFileRestorableBackupSettingsViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the view model before reading its BackupTypes, so the property and the combo box
        /// refer to the same instance.
        /// </summary>
        public void BindData(SingleFileRestorableBackupSettingsViewModel singleFileRestorableBackupSettingsViewModel)
        {
            SingleFileRestorableBackupSettingsViewModel = singleFileRestorableBackupSettingsViewModel;
            cmbBackupType.ItemsSource = SingleFileRestorableBackupSettingsViewModel.BackupTypes;
            // Makes the view model the source for the control's XAML bindings.
            this.DataContext = SingleFileRestorableBackupSettingsViewModel;
        }
    }
}
