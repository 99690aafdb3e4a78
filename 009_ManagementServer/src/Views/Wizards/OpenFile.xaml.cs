/*
 * Lets the user pick a file through a FileSystemBrowser. Clicking a file row copies its path into
 * the file name text box, and OK or Cancel sets DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace ManagementServer.Views.Wizards
{
    // Used to browse files on a remote server, which is returned as a file path string
    public partial class OpenFile
    {
        public OpenFile(Guid agentGuid, string defaultFilePath)
        {
            InitializeComponent();

            FileSystemBrowser.BrowserType = BrowserTypes.BackupSourceObjects;
            FileSystemBrowser.AgentGuid = agentGuid;
            // The BrowserType setter forwards to this same view-model property, so
            // FileSystemObjects is the value that remains.
            FileSystemBrowser.FolderBrowser.ViewModel.BrowserType = BrowserTypes.FileSystemObjects;
            FileSystemBrowser.FileSelectionChanged += OnFileSystemBrowserFileSelectionChanged;
            FileNameTextBox.Text = defaultFilePath;
        }

        private void OnFileSystemBrowserFileSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Only the first newly selected item counts. Folder rows and empty selections leave
            // the text box unchanged.
            TreeViewObjectViewModel file = e.AddedItems.Count > 0 ? e.AddedItems[0] as TreeViewObjectViewModel : null;

            if (file != null)
            {
                if (file.DisplayType == BackupSourceObjectType.File.ToString())
                {
                    FileNameTextBox.Text = file.Path;
                }
            }
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
