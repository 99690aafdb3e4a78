/*
 * A user control for network credentials that puts keyboard focus on the domain name box once it
 * has loaded.
 */
using System.Windows;
using System.Windows.Controls;
namespace ManagementServer.Views.Wizards.Settings
{
    public partial class NetworkCredentialsSettings : UserControl
    {
        public NetworkCredentialsSettings()
        {
            InitializeComponent();
            Loaded += NetworkCredentialsSettings_Loaded;
        }

        void NetworkCredentialsSettings_Loaded(object sender, RoutedEventArgs e)
        {
            tbDomainName.Focus();
        }
    }
}
