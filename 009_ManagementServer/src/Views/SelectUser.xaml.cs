/*
 * Dialog that hosts a user list, passing it the ids of users to exclude. OK refuses to close until
 * a row is selected, and the chosen item stays in usersList.gvUsers.SelectedItem after
 * DialogResult true.
 */
using System.Collections.Generic;
using System.Windows;
using Telerik.Windows.Controls;
namespace ManagementServer.Views
{
    public partial class SelectUser : RadWindow
    {
        public SelectUser(List<long> usersToExclude)
        {
            InitializeComponent();
            usersList.UsersToExclude = usersToExclude;
            
        }

       
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            if (usersList.gvUsers.SelectedItem == null)
            {
                RadWindow.Alert("A User must be selected");
                return;
            }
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
