/*
 * Collects backup job settings on a wizard page. The constructor sets defaults on controls across
 * the general, filter, encryption, anti-virus, notification and run-as tabs, and hooks a
 * first-load handler. When the page first loads, the handler reads AgentGroupViewModel, so it must
 * be assigned before then. For a single agent, it copies the agent's identity and connection state
 * into the custom-commands and run-as child controls. Validate checks every tab, collects all
 * messages, selects and focuses the first failing tab, then reports a WizardPageValidationResult
 * through OnValidateCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Controls;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel;
using ManagementServer.ViewModel.Messages;
using ManagementServer.ViewModel.AgentsAndGroups;

using GalaSoft.MvvmLight.Messaging;

namespace ManagementServer.Views.Wizards.Backup
{
	public partial class BackupSettings : WizardPage
	{
		public IAgentGroupViewModel AgentGroupViewModel { get; set; }
		/// <summary>
		/// Defaults to true in the constructor; when false, Validate also requires a base image
		/// path for incremental and differential modes.
		/// </summary>
		public bool IsFileSystemBackup { get; set; }
		/// <summary>
		/// EncryptionTypeVisibility changes the encryption-type panel only while this is true.
		/// </summary>
		public bool IsDisasterRecoveryOptionEnabled { get; set; }

		/// <summary>
		/// Set only for a single agent on first load, then handed to runAsSettings.
		/// </summary>
		private bool SupportsTestCredentials { get; set; }

		/// <summary>
		/// These three keep their defaults (null, Guid.Empty, false) when the view model is null or
		/// is a group, and those defaults are still pushed to the child controls.
		/// </summary>
		private string MachineName { get; set; }
		private Guid AgentGuid { get; set; }
		private bool IsConnected { get; set; }

		public BackupSettings()
		{
			InitializeComponent();
			Header = "Settings";
			IsFileSystemBackup = true;

			// Each disaster-recovery item carries its DRTypes value as an int in Tag, so a
			// selected item yields its numeric type directly.
			cbiUsedSector.Tag = (int)DRTypes.UsedSector;
			cbiForensic.Tag = (int)DRTypes.Forensic;
			cbiForesicDirect.Tag = (int)DRTypes.ForensicOptimized;

			cbWriteMode.SelectedIndex = 0;
			cbBackupMode.SelectedIndex = 0;

			cbImageType.SelectedIndex = 0;

            cbUseSoftwareCompression.IsChecked = true;
			cbVerifyDataAfterBackup.IsChecked = true;

			cbBackupACL.IsChecked = true;
			cbEnableOpenFileBackup.IsChecked = true;
			cbBackupDatabaseInFullMode.IsChecked = true;
			// Preselects the fourth media chunk entry, so the Media Chunk check in Validate passes
			// unless the user clears it.
			cbMediaChunk.SelectedIndex = 3;
            cbBackupEmptyFolders.IsChecked = true;

			filterSettings.cbEnableIncludeWildcard.IsChecked = false;
			filterSettings.cbEnableExcludeWildcard.IsChecked = false;

			filterSettings.cbCreatedFrom.IsChecked = false;
			filterSettings.cbCreatedTo.IsChecked = false;

			filterSettings.cbModifiedFrom.IsChecked = false;
			filterSettings.cbModifiedTo.IsChecked = false;

			filterSettings.cbAccessedFrom.IsChecked = false;
			filterSettings.cbAccessedTo.IsChecked = false;

			filterSettings.cbSizeFrom.IsChecked = false;
			filterSettings.cbSizeTo.IsChecked = false;

			// All six date pickers start at today's date at midnight; their filters stay inactive
			// because the matching check boxes above are unchecked.
			var dateTime = DateTime.Now.Date;

			filterSettings.dpCreatedFrom.SelectedDate = dateTime;
			filterSettings.dpCreatedTo.SelectedDate = dateTime;

			filterSettings.dpModifiedFrom.SelectedDate = dateTime;
			filterSettings.dpModifiedTo.SelectedDate = dateTime;

			filterSettings.dpAccessedFrom.SelectedDate = dateTime;
			filterSettings.dpAccessedTo.SelectedDate = dateTime;

			filterSettings.tbSizeFrom.Value = 0.0;
			filterSettings.tbSizeTo.Value = 0.0;

			filterSettings.cbbSizeFrom.SelectedIndex = 0;
			filterSettings.cbbSizeTo.SelectedIndex = 0;

			cbEncryptFiles.IsChecked = false;

			antiVirusSettings.rbDoNotProcessInfectedFile.IsChecked = true;

			notificationSettings.rbSummary.IsChecked = true;
			notificationSettings.rbEmailOnMessagesErrorsWarnings.IsChecked = true;
			notificationSettings.cbShowNotificationsOnStartup.IsChecked = true;
			notificationSettings.cbUpdateBeforeBackup.IsChecked = true;
			notificationSettings.EmailSettings.cbRequiresAuthentication.IsChecked = false;

			runAsSettings.rbRunAsLoggedInUser.IsChecked = true;

			// Agent details are not available in the constructor, so they are applied when the
			// control first loads.
			baseControl.FirstLoaded += new FirstLoadHandler(OnBackupSettingsFirstLoaded);
		}

		/// <summary>
		/// The work is queued through Dispatcher.BeginInvoke because it reads and changes UI
		/// controls; the outcome is reported later through OnValidateCompleted rather than through
		/// e.Result.
		/// </summary>
		protected override void Validate(object sender, DoWorkEventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				// isValid also means "no failure seen yet": each check changes the selected tab or
				// focus only while it is still true. For example, with no write mode and a
				// six-character key, the general tab and write mode get focus, and both messages
				// are collected.
				var isValid = true;
				var errorMessages = new List<string>();

				// Prepare settings tab
				this.ClearValidationError(cbBackupMode);
				this.ClearValidationError(cbWriteMode);
				this.ClearValidationError(cbMediaChunk);
				this.ClearValidationError(tbSecretKey);
				this.ClearValidationError(tbSecretKey2);
			    this.ClearValidationError(tbBaseImageFilePath);

				// validation logic for settings tab
				if (cbBackupMode.SelectedIndex < 0)
				{
					errorMessages.Add("Backup Mode is required");
					cbBackupMode.SetValidation("Backup Mode is required");
					cbBackupMode.RaiseValidationError();
					generalTab.IsSelected = true;
					cbBackupMode.Focus();
					isValid = false;
				}

				// Because of the else-if, the base image requirement is checked only once a write
				// mode is chosen.
				if (cbWriteMode.SelectedIndex < 0)
				{
					errorMessages.Add("Write Mode is required");
					cbWriteMode.SetValidation("Write Mode is required");
					cbWriteMode.RaiseValidationError();
					if (isValid)
					{
						generalTab.IsSelected = true;
						cbWriteMode.Focus();
					}
					isValid = false;
				}
				else if (!IsFileSystemBackup)
				{
					if (cbiIncremental.IsSelected || cbiDifferential.IsSelected)
					{
						// Whitespace-only text counts as missing.
						if (string.IsNullOrWhiteSpace(tbBaseImageFilePath.Text))
						{
							errorMessages.Add("Base image file is required");
							tbBaseImageFilePath.SetValidation("Base image file is required");
							tbBaseImageFilePath.RaiseValidationError();
							if (isValid)
							{
								generalTab.IsSelected = true;
								tbBaseImageFilePath.Focus();
							}
							isValid = false;
						}
					}
				}

				if (cbMediaChunk.SelectedIndex < 0)
				{
					var error = "Media Chunk is required";
					errorMessages.Add(error);
					cbMediaChunk.SetValidation(error);
					cbMediaChunk.RaiseValidationError();
					if (isValid)
					{
						generalTab.IsSelected = true;
						cbMediaChunk.Focus();
					}
					isValid = false;
				}

				// validation logic for filter tab
				if (!filterSettings.Validate(ref errorMessages))
				{
					// The child controls append their own messages to the shared list; this page
					// only decides which tab to show.
					if (isValid)
					{
						filtersTab.IsSelected = true;
					}
					isValid = false;
				}

				// validation logic for encryption tab
				if (cbEncryptFiles.IsChecked.HasValue && cbEncryptFiles.IsChecked.Value)
				{
					if (string.IsNullOrEmpty(tbSecretKey.Password))
					{
						errorMessages.Add("Secret Key is required");
						tbSecretKey.SetValidation("Secret Key is required");
						tbSecretKey.RaiseValidationError();
						if (isValid)
						{
							encryptionTab.IsSelected = true;
							tbSecretKey.Focus();
						}
						isValid = false;
					}
					else if (tbSecretKey.Password.Length < 8 || tbSecretKey.Password.Length > 20)
					{
						errorMessages.Add("Secret Key is restricted to 8 - 20 characters");
						tbSecretKey.SetValidation("Secret Key is restricted to 8 - 20 characters");
						tbSecretKey.RaiseValidationError();
						if (isValid)
						{
							encryptionTab.IsSelected = true;
							tbSecretKey.Focus();
						}
						isValid = false;
					}

					// This check runs regardless of the ones above, so a 5-character key with a
					// different confirmation gets both messages. Two empty fields match and add no
					// message here.
					if (tbSecretKey.Password != tbSecretKey2.Password)
					{
						errorMessages.Add("Secret Key must match");
						tbSecretKey2.SetValidation("Secret Key must match");
						tbSecretKey2.RaiseValidationError();
						if (isValid)
						{
							encryptionTab.IsSelected = true;
							tbSecretKey2.Focus();
						}
						isValid = false;
					}
				}

				// validation logic custom commands tab
				if (!customCommandsSettings.Validate(ref errorMessages))
				{
					if (isValid)
					{
						customCommandsTab.IsSelected = true;
					}
					isValid = false;
				}

				// validation logic for run as tab
				if (!runAsSettings.Validate(ref errorMessages))
				{
					if (isValid)
					{
						runAsTab.IsSelected = true;
					}
					isValid = false;
				}

				// validation logic for notification tab
				if (!notificationSettings.Validate(ref errorMessages))
				{
					if (isValid)
					{
						notificationTab.IsSelected = true;
					}
					isValid = false;
				}

				// validation logic anti virus tab
				if (antiVirusSettings.cbEnableVirusScanning.IsChecked.HasValue && antiVirusSettings.cbEnableVirusScanning.IsChecked.Value)
				{
					// This case adds a message and fails validation, but it neither selects the
					// anti-virus tab nor marks a control.
					if (antiVirusSettings.rbDoNotProcessInfectedFile.IsChecked == false
						&& antiVirusSettings.rbProcessInfectedFile.IsChecked == false)
					{
						errorMessages.Add("Anti-Virus Infected Files Action is required");
						isValid = false;
					}
				}

                // The worker's argument is passed back unchanged, along with every collected
                // message.
                var validateCompleted = new WizardPageValidationResult
                {
                    IsValid = isValid,
                    ErrorMessages = errorMessages,
                    EventArgs = e.Argument
                };

                // Wrapped as a completed result with no error and not cancelled.
                var results = new RunWorkerCompletedEventArgs(validateCompleted, null, false);
                OnValidateCompleted(sender, results);
			}));
		}

		void OnBackupSettingsFirstLoaded(object sender, EventArgs e)
		{
			// Set to FileSystemBackup whatever IsFileSystemBackup holds.
			customCommandsSettings.JobType = JobType.FileSystemBackup;

			if (AgentGroupViewModel != null)
			{
				if (AgentGroupViewModel.IsGroup == false)
				{
					AgentGuid = AgentGroupViewModel.AgentViewModel.AgentGuid;
					MachineName = AgentGroupViewModel.AgentViewModel.MachineName;
					IsConnected = AgentGroupViewModel.AgentViewModel.Agent.IsConnected;
					SupportsTestCredentials = AgentGroupViewModel != null && AgentGroupViewModel.AgentViewModel != null && AgentGroupViewModel.Agent.SupportsTestCredentials;
				}
			}

			customCommandsSettings.AgentConnected = IsConnected;
			customCommandsSettings.AgentGuid = AgentGuid;
			customCommandsSettings.MachineName = MachineName;

			runAsSettings.AgentConnected = IsConnected;
			runAsSettings.SupportsTestCredentials = SupportsTestCredentials;
			runAsSettings.AgentGuid = AgentGuid;

			// Focus is queued on the dispatcher so it runs after the current load processing has
			// finished.
			Dispatcher.BeginInvoke(new Action(() =>
			{
				cbWriteMode.Focus();
			}));
		}

		private void OnEncryptFilesClick(object sender, RoutedEventArgs e)
		{
			var isEnable = false;

			// A null IsChecked leaves ccSecretKey unchanged and isEnable false.
			if (cbEncryptFiles.IsChecked.HasValue)
			{
				isEnable = cbEncryptFiles.IsChecked.Value;
				ccSecretKey.IsEnabled = isEnable;
			}

			// Turning encryption off removes stale key errors, since Validate skips these fields
			// when encryption is unchecked.
			if (ccSecretKey.IsEnabled == false)
			{
				this.ClearValidationError(tbSecretKey);
				this.ClearValidationError(tbSecretKey2);
			}

			if ((AgentGroupViewModel == null || AgentGroupViewModel.IsGroup) && spEncryptionType != null)
			{
				EncryptionTypeVisibility(isEnable);
			}
			else if (spEncryptionType != null && AgentGroupViewModel != null && new Version(AgentGroupViewModel.AgentViewModel.BackupClientVersionNumber) >= new Version(16, 1, 0, 0))
			{
				EncryptionTypeVisibility(isEnable);
			}
		}

		/// <summary>
		/// When the disaster-recovery option is off, the panel's visibility is not touched at all.
		/// </summary>
		private void EncryptionTypeVisibility(bool isEncryptionTypeOptionEnabled)
		{
			if (IsDisasterRecoveryOptionEnabled)
			{
				spEncryptionType.Visibility = isEncryptionTypeOptionEnabled ? Visibility.Visible : Visibility.Collapsed;
			}
		}


		private void OnBackupModeComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The handler acts only while the image backup panel is shown; file-system selections
			// change nothing here.
			if (spImageBackup.Visibility == Visibility.Visible)
			{
				// Image type can be chosen only for Full, and write mode is locked for
				// Incremental. Browsing needs a connected single agent in incremental or
				// differential mode.
				cbImageType.IsEnabled = cbiFull.IsSelected;
				cbWriteMode.IsEnabled = !cbiIncremental.IsSelected;
				btnBaseImageFilePathBrowse.IsEnabled = AgentGroupViewModel != null && !AgentGroupViewModel.IsGroup
					&& AgentGroupViewModel.Agent != null && AgentGroupViewModel.Agent.IsConnected
					&& (cbiIncremental.IsSelected || cbiDifferential.IsSelected);

				// Restores a default image type when switching back to Full after the selection
				// was cleared.
				if (cbiFull.IsSelected && cbImageType.SelectedIndex == -1)
				{
					cbImageType.SelectedIndex = 0;
				}
				else if (cbiIncremental.IsSelected)
				{
					// Incremental forces the Copy write mode. Single needs exactly one
					// ComboBoxItem whose Tag text equals Copy's name, and throws otherwise.
					cbWriteMode.SelectedItem = cbWriteMode.Items.Single(x =>
					{
						var item = x as ComboBoxItem;
						return item != null && item.Tag.ToString() == BackupWriteMode.Copy.ToString();
					});
				}
			}
		}

		private void OnBaseImageFilePathBrowseButtonClick(object sender, RoutedEventArgs e)
		{
			// The dialog browses the file system of the agent stored on first load, starting from
			// the current path text.
			var openFile = new OpenFile(AgentGuid, tbBaseImageFilePath.Text);
			openFile.FileSystemBrowser.FolderBrowser.ViewModel.BrowserType = BrowserTypes.BaseImageObjects;
			// The text box takes the dialog's file name only when the dialog was confirmed.
			openFile.Closed += (s, e2) => { if (openFile.DialogResult == true) tbBaseImageFilePath.Text = openFile.FileNameTextBox.Text; };
			// ShowDialog blocks until the dialog closes, so the Closed handler has updated the
			// path by the time this returns.
			openFile.ShowDialog();
		}
	}
}
