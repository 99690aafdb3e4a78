/*
 * Dialog for picking a folder on an agent machine through an embedded folder browser and building
 * a backup path from that folder plus an optional media name. The constructor configures the
 * browser's view model, fills in the path and media-name fields from the defaults, and subscribes
 * to folder selection. After that, each folder selection or media-name edit reruns
 * UpdateBackupPath, which rewrites the path text box and SelectedPath. The OK and Cancel buttons
 * set DialogResult and close the window.
 */
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Helpers;
using ManagementServer.ViewModel;


namespace ManagementServer.Views.Wizards
{
    public partial class OpenFolder
    {
        private readonly BrowserTypes browserType;
        private string selectedPath;
        /// <summary>
        /// The constructor always overwrites this initial value with its isFileSystemBackup
        /// argument.
        /// </summary>
        private readonly bool displayMediaName = true;

        public OpenFolder(BrowserTypes browserType, System.Guid agentGuid, string machineName, string defaultPath, string defaultMediaName, string pathLabelText = "Backup path", bool isFileSystemBackup = true)
        {
            InitializeComponent();

            this.browserType = browserType;
            // Read before the "Virtualization" check below changes the local flag, so that check
            // does not affect this field.
            displayMediaName = isFileSystemBackup;

            folderBrowser.ViewModel.AgentGuid = agentGuid;
            folderBrowser.ViewModel.MachineName = machineName;
            folderBrowser.ViewModel.BrowserType = browserType;
            folderBrowser.ViewModel.IsFileSystemBackup = isFileSystemBackup;

            folderBrowser.ViewModel.FolderSelectionChanged += OnFolderBrowserFolderSelectionChanged;

            // The extra grid is hidden only when browsing file-system objects for a file-system
            // backup.
            grid.Visibility = browserType == BrowserTypes.FileSystemObjects && isFileSystemBackup ? Visibility.Collapsed : Visibility.Visible;

            if (defaultPath == null)
                defaultPath = string.Empty;
            if (string.IsNullOrEmpty(defaultMediaName))
                defaultMediaName = string.Empty;
            // A "Virtualization" media name sends the rest of the constructor down the
            // non-file-system branch: the media fields are hidden and the path is used as given.
            if (defaultMediaName.Equals("Virtualization"))
                isFileSystemBackup = false;
            
            lblBackupPath.Text = string.Format("{0}:", pathLabelText);
            tbBackupPath.Text = defaultPath;
            // A backup-server destination is kept whole; any other default path is reduced to its
            // directory part.
            if (PathHelper.IsBackupServerDestination(defaultPath))
            {
                selectedPath = defaultPath;
            }else
            {
                selectedPath = PathHelper.GetDirectoryName(defaultPath);
            }

            if (isFileSystemBackup)
            {
                if (string.IsNullOrEmpty(defaultMediaName))
                    defaultMediaName = "My Media";
                tbMediaName.Text = defaultMediaName;
            }
            else
            {
                lblMediaName.Visibility = Visibility.Collapsed;
                tbMediaName.Visibility = Visibility.Collapsed;
            }            

            if (isFileSystemBackup)
                UpdateBackupPath();
            else
                SelectedPath = tbBackupPath.Text;
        }

        /// <summary>
        /// Passes a null media name and isFileSystemBackup false, so the media fields are hidden
        /// and SelectedPath is the default path unchanged.
        /// </summary>
        public OpenFolder(BrowserTypes browserType, System.Guid agentGuid, string machineName, string defaultPath, string pathName)
            : this(browserType, agentGuid, machineName, defaultPath, null, pathName, false)
        {
        }

        public string SelectedPath { get; set; }

        private void OnFolderBrowserFolderSelectionChanged(TreeViewObjectViewModel item)
        {
            selectedPath = item.Path;
            UpdateBackupPath();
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

        private void OnMediaNameTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
           UpdateBackupPath();
        }

        private void UpdateBackupPath()
        {
            // If no folder is known yet, media-name edits change nothing.
            if (selectedPath != null)
            {
                bool IsBackupServerDestination = PathHelper.IsBackupServerDestination(selectedPath);
                lblMediaName.Visibility = (IsBackupServerDestination || !displayMediaName) ? Visibility.Collapsed : Visibility.Visible;
                tbMediaName.Visibility = (IsBackupServerDestination || !displayMediaName) ? Visibility.Collapsed : Visibility.Visible;

                tbBackupPath.Text = PathHelper.RemoveLastSlash(selectedPath);
                // SelectedPath is taken before the media file name is appended, so it holds only
                // the folder.
                SelectedPath = tbBackupPath.Text;

                // For example, folder "D:\Backups\" and media "My Media" with a browser other than
                // FileSystemObjects show "D:\Backups\My Media.nbd", with the separator added back
                // only if it is missing.
                if (!IsBackupServerDestination && !string.IsNullOrEmpty(tbMediaName.Text)
                && (browserType != BrowserTypes.FileSystemObjects))
                {
                    if (!PathHelper.HasLastSlash(tbBackupPath.Text))
                        tbBackupPath.Text += "\\";
                    tbBackupPath.Text += tbMediaName.Text + ".nbd";
                }
            }
        }
    }
}
