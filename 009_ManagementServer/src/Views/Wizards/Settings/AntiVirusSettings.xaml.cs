/*
 * Keeps the enabled state of the ccAntiVirus control in step with the cbEnableVirusScanning
 * checkbox each time that box is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ManagementServer.Views.Wizards.Settings
{
    public partial class AntiVirusSettings : UserControl
    {
        public AntiVirusSettings()
        {
            InitializeComponent();
        }

        private void CbEnableVirusScanning_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so reading Value requires the checkbox to never be in
            // the null (indeterminate) state.
            ccAntiVirus.IsEnabled = cbEnableVirusScanning.IsChecked.Value;
        }
    }
}
