/*
 * Panel in a settings wizard where the user enters one command to run before a job and one to run
 * after it. On first load it picks its instruction and description labels from JobType and enables
 * the browse buttons only when AgentConnected is true, so the caller must set both properties
 * before that event fires. Validate limits each command to 256 characters, flags any box that is
 * too long and adds a message to the caller's list. Each browse button opens an OpenFile dialog
 * that starts with the box's current text and copies the chosen name back only when the user
 * confirms.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using ApplicationStrings = ManagementServer.Assets.Resources.ApplicationStrings;
using ManagementServer.Controls;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.ManagementService;

namespace ManagementServer.Views.Wizards.Settings
{
    public partial class CustomCommandsSettings : UserControl
    {
        public CustomCommandsSettings()
        {
            InitializeComponent();
            // Labels are filled on first load rather than here because JobType and AgentConnected
            // are assigned after construction.
            baseControl.FirstLoaded += OnCustomCommandsSettingsFirstLoaded;
        }

        public bool AgentConnected { get; set; }
        public Guid AgentGuid { get; set; }
        public string MachineName { get; set; }
        public JobType JobType { get; set; }

        /// <summary>
        /// Returns true only when both boxes are within the limit. Both boxes are always checked,
        /// so every error is reported together. Messages are appended to the caller's list, so that
        /// list must not be null.
        /// </summary>
        public bool Validate(ref List<string> alertMessages)
        {
            var isValid = true;

            // Clearing first removes an error marker left from an earlier call after the user has
            // shortened the text.
            tbExecuteBefore.ClearValidationError();
            tbExecuteAfter.ClearValidationError();

            // Text of exactly 256 characters passes, and 257 characters fails.
            if (tbExecuteBefore.Text.Length > 256)
            {
                alertMessages.Add("Custom Command Execute Before is restricted to 256 characters");
                tbExecuteBefore.SetValidation("Custom Command Execute Before is restricted to 256 characters");
                tbExecuteBefore.RaiseValidationError();
                tbExecuteBefore.Focus();
                isValid = false;
            }
            if (tbExecuteAfter.Text.Length > 256)
            {
                alertMessages.Add("Custom Command Execute After is restricted to 256 characters");
                tbExecuteAfter.SetValidation("Custom Command Execute After is restricted to 256 characters");
                tbExecuteAfter.RaiseValidationError();
                // The after box takes focus only when the before box passed, so focus stays on the
                // first box that failed.
                if (isValid)
                    tbExecuteAfter.Focus();
                isValid = false;
            }
            return isValid;
        }

        private void OnCustomCommandsSettingsFirstLoaded(object sender, EventArgs e)
        {
            string lblInstructionsText;
            string lblDescriptionBeforeContent;
            string lblDescriptionAfterContent;
            switch (JobType)
            {
                // Virtual and File jobs share the backup wording.
                case JobType.Virtual:
                case JobType.File:
                    lblInstructionsText = ApplicationStrings.CustomCommandsBackupInstructions;
                    lblDescriptionBeforeContent = ApplicationStrings.CustomCommandBeforeBackupDescription;
                    lblDescriptionAfterContent = ApplicationStrings.CustomCommandAfterBackupDescription;
                    break;
                case JobType.Restore:
                    lblInstructionsText = ApplicationStrings.CustomCommandsRestoreInstructions;
                    lblDescriptionBeforeContent = ApplicationStrings.CustomCommandBeforeRestoreDescription;
                    lblDescriptionAfterContent = ApplicationStrings.CustomCommandAfterRestoreDescription;
                    break;
                // Any other JobType throws when the panel first loads.
                default: 
                    throw new NotSupportedException("JobType: " + JobType);
            }

            lblInstructions.Content = lblInstructionsText;
            lblDescriptionBefore.Content = lblDescriptionBeforeContent;
            lblDescriptionAfter.Content = lblDescriptionAfterContent;
            btnBrowseExecuteAfter.IsEnabled = AgentConnected;
            btnBrowseExecuteBefore.IsEnabled = AgentConnected;
        }

        private void OnBrowseExecuteBeforeButtonClick(object sender, RoutedEventArgs e)
        {
            // The dialog is given the agent's Guid and the current text as its starting file name.
            var openFile = new OpenFile(AgentGuid, tbExecuteBefore.Text);
            openFile.Closed += (s, e2) =>
            {
                // Runs on any close; the dialog's file name is written back only when it was confirmed.
                if (openFile.DialogResult == true)
                    tbExecuteBefore.Text = openFile.FileNameTextBox.Text;
            };
            openFile.ShowDialog();
        }

        private void OnBrowseExecuteAfterButtonClick(object sender, RoutedEventArgs e)
        {
            var openFile = new OpenFile(AgentGuid, tbExecuteAfter.Text);
            // Same as the before handler, but this one writes back to the after box.
            openFile.Closed += (s, e2) =>
            {
                if (openFile.DialogResult == true)
                    tbExecuteAfter.Text = openFile.FileNameTextBox.Text;
            };
            openFile.ShowDialog();
        }
    }
}
