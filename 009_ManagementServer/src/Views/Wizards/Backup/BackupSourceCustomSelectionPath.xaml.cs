#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Helpers;
using Telerik.Windows.Controls;
using ManagementServer.Common;

#pragma warning restore 1591

namespace ManagementServer.Views.Wizards.Backup
{
  /// <summary>
  /// Represents the Custom Directive Selection Path
  /// </summary>
  public partial class BackupSourceCustomSelectionPath
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BackupSourceCustomSelectionPath"/> class.
    /// </summary>
    /// <param name="customSelectionType">The custom selection type.</param>
    public BackupSourceCustomSelectionPath(int customSelectionType)
    {
      this.InitializeComponent();

      this.IsFileSystemPath = true;

      // Type 1 allows only include paths and disk, partition or drive-letter paths instead of
      // Windows file paths.
      if (customSelectionType == 1)
      {
        this.rbExcludePath.IsEnabled = false;
        this.IsFileSystemPath = false;
      }

      // Users without the EditBackupJobs permission can open the dialog but cannot confirm it.
      this.btnOK.IsEnabled = AuthenticationService.User.Permissions.Contains("EditBackupJobs");
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is file system path.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is file system path; otherwise, <c>false</c>.
    /// </value>
    private bool IsFileSystemPath { get; set; }

    /// <summary>
    /// Validates the specified alert messages.
    /// </summary>
    /// <param name="alertMessages">The alert messages.</param>
    /// <returns>True if custom selection path is valid</returns>
    public bool Validate(ref List<string> alertMessages)
    {
      var isValid = true;

      // Clear validation errors.
      this.tbPath.ClearValidationError();

      // A missing include/exclude choice only adds a message; no control is marked or focused for
      // it.
      if (this.rbIncludePath.IsChecked.Value == false)
      {
        if (this.rbExcludePath.IsChecked.Value == false)
        {
          // one of the radiobuttons must be checked
          var errorMessage = Assets.Resources.ApplicationStrings.CustomSelectionPathTypeIsRequired;
          alertMessages.Add(errorMessage);
          isValid = false;
        }
      }

      if (String.IsNullOrEmpty(this.tbPath.Text))
      {
        var errorMessage = Assets.Resources.ApplicationStrings.CustomSelectionPathIsRequired;
        alertMessages.Add(errorMessage);

        this.tbPath.SetValidation(errorMessage);
        this.tbPath.RaiseValidationError();

        // Focus moves to the path only when it is the first failure; if the type choice failed,
        // isValid is already false.
        if (isValid)
        {
          this.tbPath.Focus();
        }

        isValid = false;
      }
      else if (this.tbPath.Text.Length > 512)
      {
        var errorMessage = Assets.Resources.ApplicationStrings.CustomSelectionPathIsRestrictedTo512Characters;
        alertMessages.Add(errorMessage);

        this.tbPath.SetValidation(errorMessage);
        this.tbPath.RaiseValidationError();

        if (isValid)
        {
          this.tbPath.Focus();
        }

        isValid = false;
      }
      else if ((this.IsFileSystemPath) && (!this.tbPath.Text.IsValidWindowsPath(true)))
      {
        var errorMessage = Assets.Resources.ApplicationStrings.CustomSelectionPathIsInvalid;
        alertMessages.Add(errorMessage);

        this.tbPath.SetValidation(errorMessage);
        this.tbPath.RaiseValidationError();

        if (isValid)
        {
          this.tbPath.Focus();
        }

        isValid = false;
      }
        else if ((!this.IsFileSystemPath) && (this.tbPath.Text.IsValidDiskAndPartitionPath() == false) && (this.tbPath.Text.IsValidDriveLetterPath() == false))
        {
          var errorMessage = Assets.Resources.ApplicationStrings.CustomSelectionPathIsInvalidTheExpectedFormatIs;
          alertMessages.Add(errorMessage);

          this.tbPath.SetValidation(errorMessage);
          this.tbPath.RaiseValidationError();

          if (isValid)
          {
            this.tbPath.Focus();
          }

          isValid = false;
        }

      return isValid;
    }

    /// <summary>
    /// Called when [ok button click].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void OnOkButtonClick(object sender, System.Windows.RoutedEventArgs e)
    {
      var alertMessages = new List<string>();
      // The dialog stays open while validation fails, so the user can correct the input.
      if (!this.Validate(ref alertMessages))
      {
        RadWindow.Alert(alertMessages.ToMultilineString());
        return;
      }

      this.DialogResult = true;
      this.Close();
    }

    /// <summary>
    /// Called when [cancel button click].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
    private void OnCancelButtonClick(object sender, System.Windows.RoutedEventArgs e)
    {
      this.DialogResult = false;
      this.Close();
    }
  }
}
