/*
 * Page whose data context is a new UsersAndRolesViewModel that uses this page as its dialog
 * service.
 */
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Controls;
using ManagementServer.ViewModel.UsersAndRoles;

namespace ManagementServer.Views
{
    public partial class UsersAndRoles : DialogServicedAuthenticatedPage
    {
        public UsersAndRoles()
        {
            InitializeComponent();

            DataContext = new UsersAndRolesViewModel { DialogService = this };
        }
    }
}
