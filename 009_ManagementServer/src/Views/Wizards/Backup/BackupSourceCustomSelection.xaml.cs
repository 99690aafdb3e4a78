/*
 * A dialog for creating or editing a backup custom selection (name, description, include and
 * exclude masks) and its list of include/exclude paths, working against the management service.
 * The caller sets CustomSelectionId for an edit, and CustomSelectionType, before the control first
 * loads; the first-load handler then fetches any saved paths into the grid. The add, view and
 * delete buttons change only the in-memory grid list, and the ids of removed saved paths are
 * remembered for later. OK validates the fields, then adds or updates the selection, and in that
 * call's completion sends one service call per path before closing with a true result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel;
using Telerik.Windows.Controls;
using ApplicationStrings = ManagementServer.Assets.Resources.ApplicationStrings;

namespace ManagementServer.Views.Wizards.Backup
{
	public partial class BackupSourceCustomSelection : RadWindow
	{
		/// <summary>
		/// When set, the dialog edits the selection with this id: its paths are loaded on first
		/// load and OK sends an update. Null means a new selection is added.
		/// </summary>
		public long? CustomSelectionId { get; set; }
		/// <summary>
		/// Ids of already-saved paths the user removed from the grid. Only nonzero ids are queued
		/// here, and they are sent as deletes after a successful selection update; the add branch
		/// never reads them.
		/// </summary>
		public List<long> CustomSelectionPathsToDelete { get; set; }
		/// <summary>
		/// Passed to the path dialog and stored on the saved selection; a value of 1 hides the mask
		/// panel on first load.
		/// </summary>
		public int CustomSelectionType { get; set; }

		/// <summary>
		/// Both the add-path and OK buttons are enabled only when the current user's permissions
		/// contain "EditBackupJobs", so a user without it can only view and cancel.
		/// </summary>
		public BackupSourceCustomSelection()
		{
			InitializeComponent();
			// The handler reads CustomSelectionId and CustomSelectionType, so the caller must set
			// them before the control first loads.
			baseControl.FirstLoaded += BackupSourceCustomSelection_FirstLoaded;

			// Permissions
			btnAddCustomSelectionPath.IsEnabled = Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditBackupJobs");
			btnOK.IsEnabled = Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditBackupJobs");

			CustomSelectionPathsToDelete = new List<long>();
		}

		public void BackupSourceCustomSelection_FirstLoaded(object sender, EventArgs e)
		{
			// Mask visibility
			spMask.Visibility = CustomSelectionType == 1 ? Visibility.Collapsed : Visibility.Visible;

			// Custom selection paths
			if (CustomSelectionId.HasValue)
			{
				// The busy indicator stays on until the completion handler clears it, whether the
				// call succeeds or fails.
				busyIndicator.IsBusy = true;

				var client = new ManagementServiceClientFactory().Create();
				// The handler is declared as null first so that the lambda can refer to itself and
				// unsubscribe.
				EventHandler<GetCustomSelectionPathsCompletedEventArgs> getCustomSelectionPathsCompleted = null;
				getCustomSelectionPathsCompleted = (s1, e1) =>
					{
						client.GetCustomSelectionPathsCompleted -= getCustomSelectionPathsCompleted;

						if (e1.Error != null)
						{
							busyIndicator.IsBusy = false;
							WcfExceptions.HandleWcfException(e1.Error);
							return;
						}

						var result = e1.Result;

						// Each returned path is wrapped in a view model and put into a List, which
						// the add and delete handlers later cast ItemsSource back to.
						gvCustomSelectionPaths.ItemsSource = result.Select(c => new CustomSelectionPathViewModel { CustomSelectionPath = c }).ToList();

						busyIndicator.IsBusy = false;
					};
				client.GetCustomSelectionPathsCompleted += getCustomSelectionPathsCompleted;
				client.GetCustomSelectionPathsAsync(CustomSelectionId.Value);
			}
		}

		/// <summary>
		/// Clears earlier errors, then checks every field independently and collects all messages.
		/// Only the first failing field gets focus, because valid is still true only then. Example:
		/// an empty name and a 130-character description give two messages, focus on the name, and
		/// a false result.
		/// </summary>
		public bool Validate(ref List<string> alertMessages)
		{
			var valid = true;
			string message;

			tbName.ClearValidationError();
			tbDescription.ClearValidationError();
			tbIncludeMask.ClearValidationError();
			tbExcludeMask.ClearValidationError();

			// Name is required property.
			if (string.IsNullOrEmpty(tbName.Text))
			{
				message = ApplicationStrings.CustomSelectionNameIsRequired;
				alertMessages.Add(message);
				tbName.SetValidation(message);
				tbName.RaiseValidationError();
				if (valid) tbName.Focus();
				valid = false;
			}
			else if (tbName.Text.Length > 50)
			{
				message = ApplicationStrings.CustomSelectionNameIsRestrictedTo50Characters;
				alertMessages.Add(message);
				tbName.SetValidation(message);
				tbName.RaiseValidationError();
				if (valid) tbName.Focus();
				valid = false;
			}

			// The description is optional, and only its length is checked.
			if (tbDescription.Text.Length > 128)
			{
				message = ApplicationStrings.CustomSelectionDescriptionIsRestrictedTo128Characters;
				alertMessages.Add(message);
				tbDescription.SetValidation(message);
				tbDescription.RaiseValidationError();
				if (valid) tbDescription.Focus();
				valid = false;
			}

			// The length check comes first: a mask over 3072 characters reports only its length,
			// and wildcard syntax is checked only for a non-empty mask within the limit.
			if (tbIncludeMask.Text.Length > 3072)
			{
				message = ApplicationStrings.CustomSelectionIncludeMaskIsRestrictedTo3072Characters;
				alertMessages.Add(message);
				tbIncludeMask.SetValidation(message);
				tbIncludeMask.RaiseValidationError();
				if (valid) tbIncludeMask.Focus();
				valid = false;
			}
			else if (!string.IsNullOrEmpty(tbIncludeMask.Text) && !tbIncludeMask.Text.AreValidWildcards())
			{
				message = ApplicationStrings.CustomSelectionIncludeMaskIsInvalid;
				alertMessages.Add(message);
				tbIncludeMask.SetValidation(message);
				tbIncludeMask.RaiseValidationError();
				if (valid) tbIncludeMask.Focus();
				valid = false;
			}

			// Same rule as the include mask.
			if (tbExcludeMask.Text.Length > 3072)
			{
				message = ApplicationStrings.CustomSelectionExcludeMaskIsRestrictedTo3072Characters;
				alertMessages.Add(message);
				tbExcludeMask.SetValidation(message);
				tbExcludeMask.RaiseValidationError();
				if (valid) tbExcludeMask.Focus();
				valid = false;
			}
			else if (!string.IsNullOrEmpty(tbExcludeMask.Text) && !tbExcludeMask.Text.AreValidWildcards())
			{
				message = ApplicationStrings.CustomSelectionExcludeMaskIsInvalid;
				alertMessages.Add(message);
				tbExcludeMask.SetValidation(message);
				tbExcludeMask.RaiseValidationError();
				if (valid) tbExcludeMask.Focus();
				valid = false;
			}

			return valid;
		}

		private void OnOkButtonClick(object sender, RoutedEventArgs e)
		{
			var alertMessages = new List<string>();
			if (!Validate(ref alertMessages))
			{
				// All messages are shown together in one alert, and nothing is sent to the
				// service.
				RadWindow.Alert(alertMessages.ToMultilineString());
				return;
			}

			busyIndicator.IsBusy = true;

			// The entity is built from the text fields; its id is set only in the update branch
			// below.
			var customSelection = new custom_selection
			{
				CustomSelectionName = tbName.Text,
				Description = tbDescription.Text,
				ExcludeMask = tbExcludeMask.Text,
				IncludeMask = tbIncludeMask.Text,
				CustomSelectionType = CustomSelectionType
			};
			var client = new ManagementServiceClientFactory().Create();

			if (CustomSelectionId.HasValue)
			{
				customSelection.CustomSelectionId = CustomSelectionId.Value;

				EventHandler<AsyncCompletedEventArgs> updateCustomSelectionCompleted = null;
				updateCustomSelectionCompleted = (s1, e1) =>
					{
						client.UpdateCustomSelectionCompleted -= updateCustomSelectionCompleted;

						if (e1.Error != null)
						{
							busyIndicator.IsBusy = false;
							WcfExceptions.HandleWcfException(e1.Error);
							return;
						}

						// Update Custom Selection Paths
						foreach (CustomSelectionPathViewModel item in gvCustomSelectionPaths.Items)
						{
							// A path id of 0 marks a path added in this dialog and not yet saved,
							// so it is added under the current selection id; any other path is
							// sent as an update.
							if (item.CustomSelectionPath.CustomSelectionPathId == 0)
							{
								item.CustomSelectionPath.CustomSelectionId = CustomSelectionId.Value;

								var pathToken = new object();
								EventHandler<AddCustomSelectionPathCompletedEventArgs> addCustomSelectionPathCompleted = null;
								addCustomSelectionPathCompleted = (s2, e2) =>
									{
										// Each add puts its own handler on the shared completed
										// event with its own user state, so a handler acts on and
										// removes itself only for its own completion.
										// With several paths, every handler still attached when an
										// add finishes sees that result.
										if (e2.UserState != pathToken) return;
										client.AddCustomSelectionPathCompleted -= addCustomSelectionPathCompleted;

										if (e2.Error != null)
										{
											busyIndicator.IsBusy = false;
											WcfExceptions.HandleWcfException(e2.Error);
											return;
										}
									};
								client.AddCustomSelectionPathCompleted += addCustomSelectionPathCompleted;
								client.AddCustomSelectionPathAsync(CustomSelectionId.Value, item.CustomSelectionPath, pathToken);
							}
							else
							{
								var pathToken = new object();
								EventHandler<AsyncCompletedEventArgs> updateCustomSelectionPathCompleted = null;
								updateCustomSelectionPathCompleted = (s2, e2) =>
									{
										if (e2.UserState != pathToken) return;
										client.UpdateCustomSelectionPathCompleted -= updateCustomSelectionPathCompleted;

										if (e2.Error != null)
										{
											busyIndicator.IsBusy = false;
											WcfExceptions.HandleWcfException(e2.Error);
											return;
										}
									};
								client.UpdateCustomSelectionPathCompleted += updateCustomSelectionPathCompleted;
								client.UpdateCustomSelectionPathAsync(item.CustomSelectionPath, pathToken);
							}
						}

						// Delete Custom Selection Paths
						foreach (var customSelectionPathId in CustomSelectionPathsToDelete)
						{
							var deleteToken = new object();
							EventHandler<AsyncCompletedEventArgs> deleteCustomSelectionPathCompleted = null;
							deleteCustomSelectionPathCompleted = (s2, e2) =>
								{
									if (e2.UserState != deleteToken) return;
									client.DeleteCustomSelectionPathCompleted -= deleteCustomSelectionPathCompleted;

									if (e2.Error != null)
									{
										busyIndicator.IsBusy = false;
										WcfExceptions.HandleWcfException(e2.Error);
										return;
									}
								};
							client.DeleteCustomSelectionPathCompleted += deleteCustomSelectionPathCompleted;
							client.DeleteCustomSelectionPathAsync(customSelectionPathId, deleteToken);
						}

						// The window closes as soon as the path calls are started; their
						// completion handlers only react to errors.
						DialogResult = true;
						Close();
					};
				client.UpdateCustomSelectionCompleted += updateCustomSelectionCompleted;
				client.UpdateCustomSelectionAsync(customSelection);
			}
			else
			{
				// For a new selection, the id comes from the add result and is then used for every
				// path add.
				EventHandler<AddCustomSelectionCompletedEventArgs> addCustomSelectionCompleted = null;
				addCustomSelectionCompleted = (s1, e1) =>
					{
						client.AddCustomSelectionCompleted -= addCustomSelectionCompleted;

						if (e1.Error != null)
						{
							busyIndicator.IsBusy = false;
							WcfExceptions.HandleWcfException(e1.Error);
							return;
						}

						// Add Custom Selection Paths
						var result = e1.Result;

						// Every path in the grid is added, since none of them can be saved yet for
						// a selection that did not exist.
						foreach (CustomSelectionPathViewModel item in gvCustomSelectionPaths.Items)
						{
							var pathToken = new object();
							EventHandler<AddCustomSelectionPathCompletedEventArgs> addCustomSelectionPathCompleted = null;
							addCustomSelectionPathCompleted = (s2, e2) =>
								{
									if (e2.UserState != pathToken) return;
									client.AddCustomSelectionPathCompleted -= addCustomSelectionPathCompleted;

									if (e2.Error != null)
									{
										busyIndicator.IsBusy = false;
										WcfExceptions.HandleWcfException(e2.Error);
										return;
									}
								};
							client.AddCustomSelectionPathCompleted += addCustomSelectionPathCompleted;
							client.AddCustomSelectionPathAsync(result.CustomSelectionId, item.CustomSelectionPath, pathToken);
						}

						DialogResult = true;
						Close();
					};
				client.AddCustomSelectionCompleted += addCustomSelectionCompleted;
				client.AddCustomSelectionAsync(customSelection);
			}
		}

		private void OnCancelButtonClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		/// <summary>
		/// Opens the path dialog, and on a true result appends a new path whose id keeps its
		/// default, so the save sends it as an add. A checked include radio gives "+", otherwise
		/// "-".
		/// </summary>
		private void OnAddCustomSelectionPathButtonClick(object sender, RoutedEventArgs e)
		{
			var backupSourceCustomSelectionPath = new BackupSourceCustomSelectionPath(CustomSelectionType);
			backupSourceCustomSelectionPath.Closed += (s1, e1) =>
				{
					if (!e1.DialogResult.HasValue || !e1.DialogResult.Value) return;

					var customSelectionPath = new custom_selection_paths();
					customSelectionPath.SelectionType = backupSourceCustomSelectionPath.rbIncludePath.IsChecked.Value ? "+" : "-";
					customSelectionPath.SelectionPath = backupSourceCustomSelectionPath.tbPath.Text;

					// ItemsSource is still null when no paths were loaded, for example for a new
					// selection, so the list is created and bound here.
					var customSelectionPaths = gvCustomSelectionPaths.ItemsSource as List<CustomSelectionPathViewModel>;
					if (customSelectionPaths == null)
					{
						customSelectionPaths = new List<CustomSelectionPathViewModel>();
						gvCustomSelectionPaths.ItemsSource = customSelectionPaths;
					}
					customSelectionPaths.Add(new CustomSelectionPathViewModel { CustomSelectionPath = customSelectionPath });

					// A plain List raises no change notifications, so the grid must be rebound to
					// show the new row.
					gvCustomSelectionPaths.Rebind();
				};
			backupSourceCustomSelectionPath.ShowDialog();
		}

		/// <summary>
		/// Pre-fills the path dialog from the clicked row and, on a true result, writes the changes
		/// into that same path object. The next save then sends it as an update, or as an add if
		/// its id is still 0.
		/// </summary>
		private void ViewCustomSelectionPathButtonClick(object sender, RoutedEventArgs e)
		{
			var hlb = sender as HyperlinkButton;
			var customSelectionPath = hlb.DataContext as CustomSelectionPathViewModel;
			var backupSourceCustomSelectionPath = new BackupSourceCustomSelectionPath(CustomSelectionType);
			backupSourceCustomSelectionPath.Closed += (s1, e1) =>
				{
					if (!e1.DialogResult.HasValue || !e1.DialogResult.Value) return;

					customSelectionPath.CustomSelectionPath.SelectionType = backupSourceCustomSelectionPath.rbIncludePath.IsChecked.Value ? "+" : "-";
					customSelectionPath.CustomSelectionPath.SelectionPath = backupSourceCustomSelectionPath.tbPath.Text;
				};
			// The stored "+" or "-" selects the matching radio button.
			backupSourceCustomSelectionPath.rbIncludePath.IsChecked = customSelectionPath.CustomSelectionPath.SelectionType.Equals("+");
			backupSourceCustomSelectionPath.rbExcludePath.IsChecked = customSelectionPath.CustomSelectionPath.SelectionType.Equals("-");
			backupSourceCustomSelectionPath.tbPath.Text = customSelectionPath.CustomSelectionPath.SelectionPath;
			backupSourceCustomSelectionPath.ShowDialog();
		}

		/// <summary>
		/// A saved path, with a nonzero id, is queued for deletion on the server at the next save;
		/// an unsaved one is only removed from the grid list.
		/// </summary>
		private void DeleteCustomSelectionPathButtonClick(object sender, RoutedEventArgs e)
		{
			var hlb = sender as HyperlinkButton;
			var customSelectionPath = hlb.DataContext as CustomSelectionPathViewModel;

			if (customSelectionPath.CustomSelectionPath.CustomSelectionPathId != 0)
			{
				CustomSelectionPathsToDelete.Add(customSelectionPath.CustomSelectionPath.CustomSelectionPathId);
			}

			(gvCustomSelectionPaths.ItemsSource as List<CustomSelectionPathViewModel>).Remove(customSelectionPath);
			// Rebinding is needed because removing from the plain List does not refresh the grid.
			gvCustomSelectionPaths.Rebind();
		}
	}
}
