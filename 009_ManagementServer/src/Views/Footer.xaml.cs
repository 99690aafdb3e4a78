/*
 * Page that only loads its XAML; navigating to it does nothing further.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ManagementServer.Views
{
    public partial class Footer : Page
    {
        public Footer()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
