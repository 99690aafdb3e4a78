#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.Controls;
using ManagementServer.Helpers;
using System.Linq.Expressions;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Client.Common.Helpers.Proxy;
using MVVM = GalaSoft.MvvmLight.Command;

#pragma warning restore 1591

namespace ManagementServer.Views.Wizards.Backup
{
  /// <summary>
  ///   Represents the name page inside the wizard.
  /// </summary>
  public partial class BackupName : WizardPage
  {
    /// <summary>
    ///   Is the virtual machine radio button checked.
    /// </summary>
    private bool isVirtualMachineRadioButtonChecked;

    /// <summary>
    ///   Initializes a new instance of the <see cref="BackupName" /> class.
    /// </summary>
    public BackupName()
    {
      this.InitializeComponent();
      this.Header = "Name";
      this.Loaded += this.OnBackupNameLoaded;

      // Initialize as file system.
      this.rbFileSystem.IsChecked = true;

      this.baseControl.FirstLoaded += OnBackupNameFirstLoaded;
    }

    /// <summary>
    ///   Gets or sets the policy ID.
    /// </summary>
    /// <value>
    ///   The policy ID.
    /// </value>
    public long? PolicyId { get; set; }

    /// <summary>
    ///   Gets or sets the agent id.
    /// </summary>
    /// <value>
    ///   The agent id.
    /// </value>
    public long? AgentId { get; set; }

    /// <summary>
    ///   Gets or sets the group id.
    /// </summary>
    /// <value>
    ///   The group id.
    /// </value>
    public long? GroupId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether agent isconnected.
    /// </summary>
    /// <value>
    /// The value indicating whether agent isconnected.
    /// </value>
    public bool AgentConnected { get; set; }

    /// <summary>
    ///   Validates the form.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    protected override void Validate(object sender, DoWorkEventArgs e)
    {
      // Validation runs on a background worker, so the checks are marshalled to the UI thread
      // because they read and change controls; the result is always reported through
      // OnValidateCompleted, never returned.
      this.Dispatcher.BeginInvoke(() =>
        {
          // Only virtual machine backup policy can be saved with no name
          var isVirtualMachineRadioButtonChecked = Convert.ToBoolean(this.isVirtualMachineRadioButtonChecked);

          // Starts true and only ever turns false, so the first failing field takes focus and
          // later ones do not steal it.
          var isValid = true;
          var alertMessages = new List<string>();

          // Clear validation errors
          this.tbBackupPolicyName.ClearValidationError();
          this.tbBackupPolicyDescription.ClearValidationError();
          // Old errors are cleared first so a field fixed since the last attempt no longer shows
          // as invalid.
          this.tbBackupName.ClearValidationError();

          // Validate the policy name
          if (this.tbBackupPolicyName.Text.Length == 0 && !isVirtualMachineRadioButtonChecked)
          {
            var errorMessage = Assets.Resources.ApplicationStrings.BackupPolicyNameIsRequired;
            alertMessages.Add(errorMessage);
            this.tbBackupPolicyName.SetValidation(errorMessage);
            this.tbBackupPolicyName.RaiseValidationError();
            this.tbBackupPolicyName.Focus();
            isValid = false;
          }
          else if (this.tbBackupPolicyName.Text.Length > 50 && !isVirtualMachineRadioButtonChecked)
          {
            var errorMessage = Assets.Resources.ApplicationStrings.BackupPolicyNameIsRestrictedTo50Characters;
            alertMessages.Add(errorMessage);
            this.tbBackupPolicyName.SetValidation(errorMessage);
            this.tbBackupPolicyName.RaiseValidationError();

            if (isValid)
            {
              this.tbBackupPolicyName.Focus();
            }

            isValid = false;
          }

          // Validate the description
          if (this.tbBackupPolicyDescription.Text.Length == 0 && !isVirtualMachineRadioButtonChecked)
          {
            var errorMessage = Assets.Resources.ApplicationStrings.BackupPolicyDescriptionIsRequired;
            alertMessages.Add(errorMessage);
            this.tbBackupPolicyDescription.SetValidation(errorMessage);
            this.tbBackupPolicyDescription.RaiseValidationError();
            if (isValid)
            {
              this.tbBackupPolicyDescription.Focus();
            }

            isValid = false;
          }
          else if (this.tbBackupPolicyDescription.Text.Length > 200 && !isVirtualMachineRadioButtonChecked)
          {
            var errorMessage = Assets.Resources.ApplicationStrings.BackupPolicyDescriptionIsRestrictedTo200Characters;
            alertMessages.Add(errorMessage);
            this.tbBackupPolicyDescription.SetValidation(errorMessage);
            this.tbBackupPolicyDescription.RaiseValidationError();
            if (isValid)
            {
              this.tbBackupPolicyDescription.Focus();
            }

            isValid = false;
          }

          // Validate the backup name
          if (this.tbBackupName.Text.Length == 0)
          {
            var errorMessage = Assets.Resources.ApplicationStrings.BackupNameIsRequired;
            alertMessages.Add(errorMessage);
            this.tbBackupName.SetValidation(errorMessage);
            this.tbBackupName.RaiseValidationError();
            if (isValid)
            {
              this.tbBackupName.Focus();
            }

            isValid = false;
          }
          else if (this.tbBackupName.Text.Length > 100)
          {
            var errorMessage = Assets.Resources.ApplicationStrings.BackupNameIsRestrictedTo100Characters;
            alertMessages.Add(errorMessage);
            this.tbBackupName.SetValidation(errorMessage);
            this.tbBackupName.RaiseValidationError();
            if (isValid)
            {
              this.tbBackupName.Focus();
            }

            isValid = false;
          }

          // Built before the existence check so the asynchronous callback can add its own message
          // to the same list and override IsValid.
          var resultEventArgs = new WizardPageValidationResult
            {
              IsValid = isValid, 
              ErrorMessages = alertMessages, 
              EventArgs = e.Argument
            };

          if (isValid)
          {
            // The name is checked for duplicates only for a new policy; an existing policy
            // (PolicyId set) keeps its name and skips the service call.
            if (!this.PolicyId.HasValue)
            {
              // Set manageServiceClient
              var managementServiceClientFactory = new ManagementServiceClientFactory();
              var managementServiceClient = managementServiceClientFactory.Create();

              // Declared as null first so the lambda can refer to itself and unsubscribe.
              EventHandler<ManagementService.BackupPolicyExistsCompletedEventArgs> registerResultEvent = null;

              registerResultEvent = (object s, ManagementService.BackupPolicyExistsCompletedEventArgs e1) =>
              {
                // Unsubscribe from the completed event
                managementServiceClient.BackupPolicyExistsCompleted -= registerResultEvent;

                // If the service call fails, IsValid stays true and the error is passed on through
                // the completion arguments instead.
                if (e1.Error == null)
                {
                  isValid = !e1.Result;
                  if (!isValid)
                  {
                    resultEventArgs.ErrorMessages.Add(Assets.Resources.ApplicationStrings.BackupPolicyNameAlreadyExists);
                  }

                  resultEventArgs.IsValid = isValid;
                }

                var resultValidationArgument = new RunWorkerCompletedEventArgs(resultEventArgs, e1.Error, false);
                OnValidateCompleted(sender, resultValidationArgument);
              };

              managementServiceClient.BackupPolicyExistsCompleted += registerResultEvent;

              // Callback is received from BackupPolicyExistsCompleted event
              managementServiceClient.BackupPolicyExistsAsync(this.tbBackupPolicyName.Text);

              // Returning here stops the synchronous completion below from also running;
              // completion comes from the service callback.
              return;
            }
          }

          var resultValidationArg = new RunWorkerCompletedEventArgs(resultEventArgs, null, false);
          this.OnValidateCompleted(sender, resultValidationArg);
        });
    }

    /// <summary>
    ///   Called when [backup name loaded].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
    private void OnBackupNameLoaded(object sender, RoutedEventArgs e)
    {
      // When editing an existing policy bound to a group or agent with one of these types
      // selected, the policy name, description and type are locked.
      if (this.PolicyId.HasValue && (this.GroupId.HasValue || this.AgentId.HasValue))
      {
        if (this.rbFileLevelOrSFRB.IsChecked == true || this.rbImage.IsChecked == true)
        {
          this.tbBackupPolicyName.IsEnabled = false;
          this.tbBackupPolicyDescription.IsEnabled = false;
          rbVirtualMachine.IsEnabled = false;
        }
      }

      if (this.rbFileSystem.IsChecked == true)
      {
        rbFileLevelOrSFRB.IsEnabled = false;
        rbFileReplicationOrCopyOrClone.IsEnabled = false;
      }
    }

    /// <summary>
    /// Called when [backup name first loaded].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnBackupNameFirstLoaded(object sender, EventArgs e)
    {
      // Deferred so focus is set after the first load has finished laying out the page.
      this.Dispatcher.BeginInvoke(() => this.tbBackupPolicyName.Focus());
    }

    /// <summary>
    ///   Called when [radio button checked].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
    private void OnButtonStateRadioButtonChecked(object sender, RoutedEventArgs e)
    {
      // Cached so Validate can read the choice without touching the radio button.
      this.isVirtualMachineRadioButtonChecked = this.rbVirtualMachine.IsChecked.Value;

      var isFileSystemChecked = this.rbFileSystem.IsChecked.Value;
      var isImageChecked = this.rbImage.IsChecked.Value;
      var isFileLevelSfrbChecked = this.rbFileLevelOrSFRB.IsChecked.Value;

      this.tbBackupPolicyDescription.IsEnabled = !this.isVirtualMachineRadioButtonChecked;
      this.tbBackupPolicyName.IsEnabled = !this.isVirtualMachineRadioButtonChecked;

      // Computed from the states read above, before these assignments change them.
      this.rbFileLevelOrSFRB.IsChecked = !isFileSystemChecked && !isImageChecked;
      this.rbFileReplicationOrCopyOrClone.IsChecked = isFileLevelSfrbChecked && !isFileSystemChecked && !isImageChecked;

      this.rbFileLevelOrSFRB.IsEnabled = this.isVirtualMachineRadioButtonChecked;
      this.rbFileReplicationOrCopyOrClone.IsEnabled = this.isVirtualMachineRadioButtonChecked;

      // A virtual machine policy may be saved without a name or description, so any text typed
      // earlier is discarded.
      if (this.isVirtualMachineRadioButtonChecked)
      {
        this.tbBackupPolicyDescription.Text = string.Empty;
        this.tbBackupPolicyName.Text = string.Empty;
      }
    }
  }
}
