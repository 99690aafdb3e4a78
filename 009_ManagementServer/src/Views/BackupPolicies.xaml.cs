/*
 * Page that wraps a backup list: each tick of the inherited refresh timer reloads the list's data,
 * and leaving the page saves the list's layout before the base navigation handling runs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Telerik.Windows.Controls;

namespace ManagementServer.Views
{
    public partial class BackupPolicies : AuthenticatedAutoRefreshablePage
    {  
        public BackupPolicies()
        {
            InitializeComponent();

            // Subscribed once, in the constructor, so each page instance reloads once per tick.
            this.RefreshTimerTick += BackupPolicies_RefreshTimerTick;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            backupList.SaveLayout();

            base.OnNavigatedFrom(e);
        }

        private void BackupPolicies_RefreshTimerTick(object sender, EventArgs e)
        {
            backupList.ReloadData();
        }
    }
}
