/*
 * Shows the backup wizard view model in a dialog window. The view model closes the window with a
 * true result through RequestClose. Pressing Enter runs its Next command, and Cancel closes the
 * window with a false result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ManagementServer.ViewModel;
using Telerik.Windows.Controls;
using ManagementServer.Controls;

namespace ManagementServer.Views.Wizards.Backup
{
	public partial class BackupWizard : DialogServicedRadWindow
	{
		public BackupWizardViewModel BackupWizardViewModel { get; set; }

		public BackupWizard() : this(new BackupWizardViewModel(null))
		{
		}

		public BackupWizard(BackupWizardViewModel viewModel)
		{
			InitializeComponent();

			DataContext = viewModel;
			BackupWizardViewModel = viewModel;
			// The view model receives this window as its dialog service, so it can open further
			// dialogs from here.
			BackupWizardViewModel.DialogService = this;

			BackupWizardViewModel.RequestClose += () =>
				{
					DialogResult = true;
					Close();
				};
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				BackupWizardViewModel.NextButtonClickCommand.Execute(null);
			}
		}

		private void OnCancelClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}
	}
}
