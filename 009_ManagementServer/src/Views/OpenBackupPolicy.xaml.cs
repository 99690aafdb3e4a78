using System.Windows;
using Telerik.Windows.Controls;

namespace ManagementServer.Views
{
    public partial class OpenBackupPolicy : RadWindow
    {
        public OpenBackupPolicy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The dialog result is the only output; callers read the chosen policy from backupList
        /// themselves.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // A true result always means a policy is selected, so callers can rely on
            // SelectedItem.
            if (backupList.gvBackupJobs.SelectedItem == null) // if nothing is selected, make the user select something (OK is a plausible key press that they might accidentally hit)
            {
                RadWindow.Alert("A Backup Policy must be selected");
                return;
            }

            this.DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
    }
}
