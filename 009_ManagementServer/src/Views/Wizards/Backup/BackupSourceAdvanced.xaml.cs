/*
 * Lets the user tick file system items to back up on one agent and machine, using an embedded
 * browser. Validation requires at least one ticked item and limits each path to 512 characters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ManagementServer.Helpers;
using ManagementServer.ViewModel;

namespace ManagementServer.Views.Wizards.Backup
{
    public partial class BackupSourceAdvanced : WizardPage
    {
        /// <summary>
        /// The browser is configured for backup source objects here, and grid visibility is applied
        /// only on Loaded. Setting IsFileSystemBackup after construction but before loading
        /// therefore still takes effect.
        /// </summary>
        public BackupSourceAdvanced(Guid agentGuid, string machineName)
        {
            InitializeComponent();
            Header = "Select Items To Backup";
            fileSystemBrowser.BrowserType = BrowserTypes.BackupSourceObjects;
            fileSystemBrowser.AgentGuid = agentGuid;
            fileSystemBrowser.MachineName = machineName;

            IsFileSystemBackup = true;
            Loaded += OnBackupSourceAdvancedLoaded;
        }

        public bool IsFileSystemBackup { get; set; }

        public void OnBackupSourceAdvancedLoaded(object sender, RoutedEventArgs e)
        {
            fileSystemBrowser.SetGridVisibility(IsFileSystemBackup);
        }

        public List<TreeViewObjectViewModel> GetCheckedItems()
        {
           return fileSystemBrowser.GetCheckedItems();
        }

        protected override void Validate(object sender, DoWorkEventArgs e)
        {
            Dispatcher.BeginInvoke(() =>
            {
                var isValid = true;
                var errorMessages = new List<string>();
                var checkedItems = fileSystemBrowser.GetCheckedItems();
                // A 512-character path passes and a 513-character one fails. Every path that is
                // too long is listed, one per line, in the single error message.
                var tooLargeItems = checkedItems.Where(x => x.Path.Length > 512).ToList();

                // The length check is reported only when at least one item is ticked.
                if (checkedItems.Count == 0)
                {
                    errorMessages.Add("At least one path must be selected for backup");
                    isValid = false;
                }
                else if (tooLargeItems.Count > 0)
                {
                    errorMessages.Add("Backup Selection Paths are restricted to 512 characters each\n\n" + tooLargeItems.Select(x => x.Path).ToList().ToMultilineString());
                    isValid = false;
                }

                // e.Argument is handed back unchanged so the wizard can match the result to its
                // request.
                var result = new WizardPageValidationResult { IsValid = isValid, ErrorMessages = errorMessages, EventArgs = e.Argument };
                var completedEventArgs = new RunWorkerCompletedEventArgs(result, null, false);
                OnValidateCompleted(sender, completedEventArgs);
            });
        }
    }
}
