/*
 * Dialog for choosing a device type for an agent or group. It builds a SelectDeviceTypeViewModel
 * from the passed view model and binds to it, and OK and Cancel only set DialogResult and close.
 * The choice remains in the public ViewModel afterwards.
 */
using System.Windows;
using Telerik.Windows.Controls;
using ManagementServer.ViewModel.AgentsAndGroups;
using ManagementServer.ViewModel.Device;

namespace ManagementServer.Views
{
    public partial class SelectDeviceType : RadWindow
    {
        public SelectDeviceType(AgentGroupViewModel agentGroupViewModel)
        {
            InitializeComponent();
            ViewModel = new SelectDeviceTypeViewModel(agentGroupViewModel);
            DataContext = ViewModel;
        }

        public SelectDeviceTypeViewModel ViewModel { get; set; }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
