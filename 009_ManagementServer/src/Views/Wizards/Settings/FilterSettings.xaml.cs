/*
 * Builds the file-filter page of a settings wizard: wildcard masks, created, modified and accessed
 * date ranges, size bounds with units, and a grid of file attributes to exclude. The constructor
 * sets the date pickers' ranges and fills the attribute grid. Each checkbox's Click handler
 * enables or disables its input and drops any error mark when the input is disabled. The host
 * calls Validate, which checks only the enabled criteria, appends one message per failing check to
 * the caller's list, marks each failing control, and moves focus to the first failing one in page
 * order.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.ViewModel;
using System.Collections.ObjectModel;
using com.paths.GaugeTools;
using ManagementServer.Models.Views;
using ManagementServer.Services;
using System.ComponentModel.DataAnnotations;
using RegexUtilities;
using System.ComponentModel;
using System.Resources;
using MarkupConverter;
using Telerik.Windows.Data;
using Telerik.Windows.Controls;
using System.Windows.Threading;
using ManagementServer.Infrastructure;
using System.ServiceModel;
using ManagementServer.Assets.Resources;
using ManagementServer.Factories;
using ManagementServer.Views.Main;
using ManagementServer.LoadBalancerServiceReference;
using ManagementServer.Models.ModelViews;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Client.Common.Controls;

namespace ManagementServer.Views.Wizards.Settings
{
    public partial class FilterSettings : UserControl
    {
        #region Constructor

        /// <summary>
        /// Prepares the page once after the XAML is loaded; every date picker gets the same display
        /// and selectable window, and the exclude-attributes grid is filled with fixed entries.
        /// </summary>
        public FilterSettings()
        {
            InitializeComponent();

            // All six pickers share one window, SqlDateTime.MinValue through RadCalendar.MaxDate,
            // for both the range shown and the range selectable. Validate still checks each
            // enabled date against SqlDateTime.MinValue and MaxValue on its own, so it does not
            // depend on these limits being honoured.
            dpCreatedFrom.DisplayDateStart = SqlDateTime.MinValue;
            dpCreatedFrom.DisplayDateEnd = RadCalendar.MaxDate;
            dpCreatedFrom.SelectableDateStart = SqlDateTime.MinValue;
            dpCreatedFrom.SelectableDateEnd = RadCalendar.MaxDate;

            dpCreatedTo.DisplayDateStart = SqlDateTime.MinValue;
            dpCreatedTo.DisplayDateEnd = RadCalendar.MaxDate;
            dpCreatedTo.SelectableDateStart = SqlDateTime.MinValue;
            dpCreatedTo.SelectableDateEnd = RadCalendar.MaxDate;

            dpModifiedFrom.DisplayDateStart = SqlDateTime.MinValue;
            dpModifiedFrom.DisplayDateEnd = RadCalendar.MaxDate;
            dpModifiedFrom.SelectableDateStart = SqlDateTime.MinValue;
            dpModifiedFrom.SelectableDateEnd = RadCalendar.MaxDate;

            dpModifiedTo.DisplayDateStart = SqlDateTime.MinValue;
            dpModifiedTo.DisplayDateEnd = RadCalendar.MaxDate;
            dpModifiedTo.SelectableDateStart = SqlDateTime.MinValue;
            dpModifiedTo.SelectableDateEnd = RadCalendar.MaxDate;

            dpAccessedFrom.DisplayDateStart = SqlDateTime.MinValue;
            dpAccessedFrom.DisplayDateEnd = RadCalendar.MaxDate;
            dpAccessedFrom.SelectableDateStart = SqlDateTime.MinValue;
            dpAccessedFrom.SelectableDateEnd = RadCalendar.MaxDate;

            dpAccessedTo.DisplayDateStart = SqlDateTime.MinValue;
            dpAccessedTo.DisplayDateEnd = RadCalendar.MaxDate;
            dpAccessedTo.SelectableDateStart = SqlDateTime.MinValue;
            dpAccessedTo.SelectableDateEnd = RadCalendar.MaxDate;

            // Three attribute rows (read-only, hidden, system), all unchecked at start, with names
            // and descriptions taken from ApplicationStrings resources. The collection is held
            // only through the grid's ItemsSource, so any code that reads the user's choices has
            // to go through gvExcludeFiles.
            ObservableCollection<ExcludeFileAttributeViewModel> collection = new ObservableCollection<ExcludeFileAttributeViewModel>()
						{
            new ExcludeFileAttributeViewModel(){Name=ApplicationStrings.ReadOnly,Description=ApplicationStrings.FilesThatCanBeReadButCannotBeWrittenOrDeleted,IsChecked=false},
            new ExcludeFileAttributeViewModel(){Name=ApplicationStrings.Hidden,Description=ApplicationStrings.FilesThatAreNotIncludedInAnOrdinaryListing,IsChecked=false},
            new ExcludeFileAttributeViewModel(){Name=ApplicationStrings.System,Description=ApplicationStrings.FilesThatArePartOfTheOperatingSystem,IsChecked=false},
						};

            gvExcludeFiles.ItemsSource = collection;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when no check fails, and appends a message to alertMessages for each
        /// failed check, so the caller can gather messages from several pages into one list. Fields
        /// whose enabling checkbox is unchecked are skipped, and the `&amp;&amp;` short-circuit
        /// stops their values from being read at all. The checks run in page order, which decides
        /// which field gets focus. Each IsChecked is read with .Value, so every checkbox must hold
        /// true or false; a null (indeterminate) state would throw InvalidOperationException.
        /// </summary>
        public bool Validate(ref List<string> alertMessages)
        {
            bool isValid = true;
            string vrMessage;

            // Clears every error mark first, so a field fixed since the last run, or one whose
            // checkbox is now unchecked, does not keep a stale error. Without this step, old marks
            // would stay because the checks below only ever set errors.
            tbIncludeWildcard.ClearValidationError();
            tbExcludeWildcard.ClearValidationError();
            dpCreatedFrom.ClearValidationError();
            dpCreatedTo.ClearValidationError();
            dpModifiedFrom.ClearValidationError();
            dpModifiedTo.ClearValidationError();
            dpAccessedFrom.ClearValidationError();
            dpAccessedTo.ClearValidationError();
            tbSizeFrom.ClearValidationError();
            cbbSizeFrom.ClearValidationError();
            tbSizeTo.ClearValidationError();
            cbbSizeTo.ClearValidationError();

            // The three wildcard checks form an else-if chain, so a field gets at most one
            // message: empty first, then longer than 3072 characters, then rejected by
            // AreValidWildcards with ',' as the separator. For example, an empty mask gives only
            // the "required" message and is never passed to AreValidWildcards.
            if (cbEnableIncludeWildcard.IsChecked.Value && string.IsNullOrEmpty(tbIncludeWildcard.Text))
            {
                vrMessage = "Include Wildcard File Mask is required";
                alertMessages.Add(vrMessage);
                tbIncludeWildcard.SetValidation(vrMessage);
                tbIncludeWildcard.RaiseValidationError();

                // isValid is still true only while no earlier check has failed, so focus lands on
                // the first failing control and later failures are marked without taking focus.
                // This test must stay before isValid is set to false.
                if (isValid)
                    tbIncludeWildcard.Focus();

                isValid = false;
            }
            else if (cbEnableIncludeWildcard.IsChecked.Value && tbIncludeWildcard.Text.Length > 3072)
            {
                vrMessage = "Include Wildcard File Mask is restricted to 3072 characters";
                alertMessages.Add(vrMessage);
                tbIncludeWildcard.SetValidation(vrMessage);
                tbIncludeWildcard.RaiseValidationError();

                if (isValid)
                    tbIncludeWildcard.Focus();

                isValid = false;
            }
            else if (cbEnableIncludeWildcard.IsChecked.Value && !tbIncludeWildcard.Text.AreValidWildcards(','))
            {
                vrMessage = "Include Wildcard File Mask is invalid";
                alertMessages.Add(vrMessage);
                tbIncludeWildcard.SetValidation(vrMessage);
                tbIncludeWildcard.RaiseValidationError();

                if (isValid)
                    tbIncludeWildcard.Focus();

                isValid = false;
            }

            // The exclude mask uses the same three-step chain and the same 3072-character limit as
            // the include mask; it runs even when the include mask failed, so both can be reported
            // in one pass.
            if (cbEnableExcludeWildcard.IsChecked.Value && string.IsNullOrEmpty(tbExcludeWildcard.Text))
            {
                vrMessage = "Exclude Wildcard File Mask is required";
                alertMessages.Add(vrMessage);
                tbExcludeWildcard.SetValidation(vrMessage);
                tbExcludeWildcard.RaiseValidationError();

                if (isValid)
                    tbExcludeWildcard.Focus();

                isValid = false;
            }
            else if (cbEnableExcludeWildcard.IsChecked.Value && tbExcludeWildcard.Text.Length > 3072)
            {
                vrMessage = "Exclude Wildcard File Mask is restricted to 3072 characters";
                alertMessages.Add(vrMessage);
                tbExcludeWildcard.SetValidation(vrMessage);
                tbExcludeWildcard.RaiseValidationError();

                if (isValid)
                    tbExcludeWildcard.Focus();

                isValid = false;
            }
            else if (cbEnableExcludeWildcard.IsChecked.Value && !tbExcludeWildcard.Text.AreValidWildcards(','))
            {
                vrMessage = "Exclude Wildcard File Mask is invalid";
                alertMessages.Add(vrMessage);
                tbExcludeWildcard.SetValidation(vrMessage);
                tbExcludeWildcard.RaiseValidationError();

                if (isValid)
                    tbExcludeWildcard.Focus();

                isValid = false;
            }

            // Each date check tests for null first; the else-if range branch reads
            // SelectedDate.Value only when a date is present, so it cannot throw on an empty
            // picker. The same two-step pattern is repeated for each of the six pickers, and From
            // and To are checked separately.
            if (cbCreatedFrom.IsChecked.Value && (dpCreatedFrom.SelectedDate == null))
            {
                vrMessage = "Include Files with Created From Date is required";
                alertMessages.Add(vrMessage);
                dpCreatedFrom.SetValidation(vrMessage);
                dpCreatedFrom.RaiseValidationError();

                if (isValid)
                    dpCreatedFrom.Focus();

                isValid = false;
            }
            else if (cbCreatedFrom.IsChecked.Value && (dpCreatedFrom.SelectedDate.Value < SqlDateTime.MinValue || dpCreatedFrom.SelectedDate.Value > SqlDateTime.MaxValue))
            {
                vrMessage = "Include Files with Created From Date must be between " + SqlDateTime.MinValue.ToString() + " and " + SqlDateTime.MaxValue.ToString();
                alertMessages.Add(vrMessage);
                dpCreatedFrom.SetValidation(vrMessage);
                dpCreatedFrom.RaiseValidationError();

                if (isValid)
                    dpCreatedFrom.Focus();

                isValid = false;
            }

            // Created To follows the same required-then-range pattern as Created From; its message
            // names the "To" field so the user can tell the two apart in the alert list.
            if (cbCreatedTo.IsChecked.Value && (dpCreatedTo.SelectedDate == null))
            {
                vrMessage = "Include Files with Created To Date is required";
                alertMessages.Add(vrMessage);
                dpCreatedTo.SetValidation(vrMessage);
                dpCreatedTo.RaiseValidationError();

                if (isValid)
                    dpCreatedTo.Focus();

                isValid = false;
            }
            else if (cbCreatedTo.IsChecked.Value && (dpCreatedTo.SelectedDate.Value < SqlDateTime.MinValue || dpCreatedTo.SelectedDate.Value > SqlDateTime.MaxValue))
            {
                vrMessage = "Include Files with Created To Date must be between " + SqlDateTime.MinValue.ToString() + " and " + SqlDateTime.MaxValue.ToString();
                alertMessages.Add(vrMessage);
                dpCreatedTo.SetValidation(vrMessage);
                dpCreatedTo.RaiseValidationError();

                if (isValid)
                    dpCreatedTo.Focus();

                isValid = false;
            }

            // The modified-date pair repeats the created-date checks, and the error text includes
            // the formatted SqlDateTime bounds.
            if (cbModifiedFrom.IsChecked.Value && (dpModifiedFrom.SelectedDate == null))
            {
                vrMessage = "Include Files with Modified From Date is required";
                alertMessages.Add(vrMessage);
                dpModifiedFrom.SetValidation(vrMessage);
                dpModifiedFrom.RaiseValidationError();

                if (isValid)
                    dpModifiedFrom.Focus();

                isValid = false;
            }
            else if (cbModifiedFrom.IsChecked.Value && (dpModifiedFrom.SelectedDate.Value < SqlDateTime.MinValue || dpModifiedFrom.SelectedDate.Value > SqlDateTime.MaxValue))
            {
                vrMessage = "Include Files with Modified From Date must be between " + SqlDateTime.MinValue.ToString() + " and " + SqlDateTime.MaxValue.ToString();
                alertMessages.Add(vrMessage);
                dpModifiedFrom.SetValidation(vrMessage);
                dpModifiedFrom.RaiseValidationError();

                if (isValid)
                    dpModifiedFrom.Focus();

                isValid = false;
            }

            if (cbModifiedTo.IsChecked.Value && (dpModifiedTo.SelectedDate == null))
            {
                vrMessage = "Include Files with Modified To Date is required";
                alertMessages.Add(vrMessage);
                dpModifiedTo.SetValidation(vrMessage);
                dpModifiedTo.RaiseValidationError();

                if (isValid)
                    dpModifiedTo.Focus();

                isValid = false;
            }
            else if (cbModifiedTo.IsChecked.Value && (dpModifiedTo.SelectedDate.Value < SqlDateTime.MinValue || dpModifiedTo.SelectedDate.Value > SqlDateTime.MaxValue))
            {
                vrMessage = "Include Files with Modified To Date must be between " + SqlDateTime.MinValue.ToString() + " and " + SqlDateTime.MaxValue.ToString();
                alertMessages.Add(vrMessage);
                dpModifiedTo.SetValidation(vrMessage);
                dpModifiedTo.RaiseValidationError();

                if (isValid)
                    dpModifiedTo.Focus();

                isValid = false;
            }

            // The accessed-date pair is the last of the date checks; a failure here takes focus
            // only if every wildcard and earlier date check passed.
            if (cbAccessedFrom.IsChecked.Value && (dpAccessedFrom.SelectedDate == null))
            {
                vrMessage = "Include Files with Accessed From Date is required";
                alertMessages.Add(vrMessage);
                dpAccessedFrom.SetValidation(vrMessage);
                dpAccessedFrom.RaiseValidationError();

                if (isValid)
                    dpAccessedFrom.Focus();

                isValid = false;
            }
            else if (cbAccessedFrom.IsChecked.Value && (dpAccessedFrom.SelectedDate.Value < SqlDateTime.MinValue || dpAccessedFrom.SelectedDate.Value > SqlDateTime.MaxValue))
            {
                vrMessage = "Include Files with Accessed From Date must be between " + SqlDateTime.MinValue.ToString() + " and " + SqlDateTime.MaxValue.ToString();
                alertMessages.Add(vrMessage);
                dpAccessedFrom.SetValidation(vrMessage);
                dpAccessedFrom.RaiseValidationError();

                if (isValid)
                    dpAccessedFrom.Focus();

                isValid = false;
            }

            if (cbAccessedTo.IsChecked.Value && (dpAccessedTo.SelectedDate == null))
            {
                vrMessage = "Include Files with Accessed To Date is required";
                alertMessages.Add(vrMessage);
                dpAccessedTo.SetValidation(vrMessage);
                dpAccessedTo.RaiseValidationError();

                if (isValid)
                    dpAccessedTo.Focus();

                isValid = false;
            }
            else if (cbAccessedTo.IsChecked.Value && (dpAccessedTo.SelectedDate.Value < SqlDateTime.MinValue || dpAccessedTo.SelectedDate.Value > SqlDateTime.MaxValue))
            {
                vrMessage = "Include Files with Accessed To Date must be between " + SqlDateTime.MinValue.ToString() + " and " + SqlDateTime.MaxValue.ToString();
                alertMessages.Add(vrMessage);
                dpAccessedTo.SetValidation(vrMessage);
                dpAccessedTo.RaiseValidationError();

                if (isValid)
                    dpAccessedTo.Focus();

                isValid = false;
            }

            // A value that ToNullableLong turns into null falls back to long.MinValue in the first
            // test, which is below 0, so an empty or unconvertible size fails as out of range.
            // Worked values: 0 and 8589934591 pass, because both bounds are inclusive; -1 and
            // 8589934592 fail. The second fallback, long.MaxValue, is only reached when the first
            // comparison is false, which never happens for a null value.
            if (cbSizeFrom.IsChecked.Value && ((tbSizeFrom.Value.ToNullableLong() ?? long.MinValue) < 0L || (tbSizeFrom.Value.ToNullableLong() ?? long.MaxValue) > 8589934591L))
            {
                vrMessage = "Include Files with Size From must be between 0 - 8589934591";
                alertMessages.Add(vrMessage);
                tbSizeFrom.SetValidation(vrMessage);
                tbSizeFrom.RaiseValidationError();

                if (isValid)
                    tbSizeFrom.Focus();

                isValid = false;
            }

            // The unit check is a separate if, not an else-if, so a bad size and a missing unit
            // are both reported. SelectedIndex is -1 when nothing is selected.
            if (cbSizeFrom.IsChecked.Value && cbbSizeFrom.SelectedIndex < 0)
            {
                vrMessage = "Include Files with Size From Units is required";
                alertMessages.Add(vrMessage);
                cbbSizeFrom.SetValidation(vrMessage);
                cbbSizeFrom.RaiseValidationError();

                if (isValid)
                    cbbSizeFrom.Focus();

                isValid = false;
            }

            // The To size uses the same 0 to 8589934591 range and null handling as the From size;
            // no check here compares From against To.
            if (cbSizeTo.IsChecked.Value && ((tbSizeTo.Value.ToNullableLong() ?? long.MinValue) < 0L || (tbSizeTo.Value.ToNullableLong() ?? long.MaxValue) > 8589934591L))
            {
                vrMessage = "Include Files with Size To must be between 0 - 8589934591";
                alertMessages.Add(vrMessage);
                tbSizeTo.SetValidation(vrMessage);
                tbSizeTo.RaiseValidationError();

                if (isValid)
                    tbSizeTo.Focus();

                isValid = false;
            }

            // This is the last check, so a missing To unit gets focus only when everything above
            // it passed.
            if (cbSizeTo.IsChecked.Value && cbbSizeTo.SelectedIndex < 0)
            {
                vrMessage = "Include Files with Size To Units is required";
                alertMessages.Add(vrMessage);
                cbbSizeTo.SetValidation(vrMessage);
                cbbSizeTo.RaiseValidationError();

                if (isValid)
                    cbbSizeTo.Focus();

                isValid = false;
            }

            // alertMessages may already hold entries from the caller; the return value reflects
            // only the checks made in this call, not the list's length.
            return isValid;

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Keeps the mask box's enabled state equal to its checkbox. When it is disabled, the error
        /// mark is removed because Validate will skip this field; the typed text is kept and is
        /// checked again once the box is re-enabled.
        /// </summary>
        private void CbEnableIncludeWildcard_Click(object sender, RoutedEventArgs e)
        {
            tbIncludeWildcard.IsEnabled = cbEnableIncludeWildcard.IsChecked.Value;
            if (!tbIncludeWildcard.IsEnabled)
                tbIncludeWildcard.ClearValidationError();
        }

        /// <summary>
        /// Same enable-and-clear behaviour as the include-mask handler, for the exclude mask.
        /// </summary>
        private void CbEnableExcludeWildcard_Click(object sender, RoutedEventArgs e)
        {
            tbExcludeWildcard.IsEnabled = cbEnableExcludeWildcard.IsChecked.Value;
            if (!tbExcludeWildcard.IsEnabled)
                tbExcludeWildcard.ClearValidationError();
        }

        /// <summary>
        /// Disabling the picker keeps its selected date but clears its error, matching Validate,
        /// which ignores this picker while cbCreatedFrom is unchecked.
        /// </summary>
        private void CbCreatedFrom_Click(object sender, RoutedEventArgs e)
        {
            dpCreatedFrom.IsEnabled = cbCreatedFrom.IsChecked.Value;
            if (!dpCreatedFrom.IsEnabled)
                dpCreatedFrom.ClearValidationError();
        }

        /// <summary>
        /// Turning the checkbox back on does not validate; an error shows again only on the next
        /// Validate call.
        /// </summary>
        private void CbCreatedTo_Click(object sender, RoutedEventArgs e)
        {
            dpCreatedTo.IsEnabled = cbCreatedTo.IsChecked.Value;
            if (!dpCreatedTo.IsEnabled)
                dpCreatedTo.ClearValidationError();
        }

        /// <summary>
        /// Same pattern for the Modified From picker.
        /// </summary>
        private void CbModifiedFrom_Click(object sender, RoutedEventArgs e)
        {
            dpModifiedFrom.IsEnabled = cbModifiedFrom.IsChecked.Value;
            if (!dpModifiedFrom.IsEnabled)
                dpModifiedFrom.ClearValidationError();
        }

        /// <summary>
        /// Same pattern for the Modified To picker.
        /// </summary>
        private void CbModifiedTo_Click(object sender, RoutedEventArgs e)
        {
            dpModifiedTo.IsEnabled = cbModifiedTo.IsChecked.Value;
            if (!dpModifiedTo.IsEnabled)
                dpModifiedTo.ClearValidationError();
        }

        /// <summary>
        /// Same pattern for the Accessed From picker.
        /// </summary>
        private void CbAccessedFrom_Click(object sender, RoutedEventArgs e)
        {
            dpAccessedFrom.IsEnabled = cbAccessedFrom.IsChecked.Value;
            if (!dpAccessedFrom.IsEnabled)
                dpAccessedFrom.ClearValidationError();
        }

        /// <summary>
        /// Same pattern for the Accessed To picker.
        /// </summary>
        private void CbAccessedTo_Click(object sender, RoutedEventArgs e)
        {
            dpAccessedTo.IsEnabled = cbAccessedTo.IsChecked.Value;
            if (!dpAccessedTo.IsEnabled)
                dpAccessedTo.ClearValidationError();
        }

        /// <summary>
        /// Enables or disables the container ccSizeFrom rather than single controls, so the value
        /// box and the unit combo switch together. Both errors are cleared because Validate checks
        /// both controls under cbSizeFrom.
        /// </summary>
        private void CbSizeFrom_Click(object sender, RoutedEventArgs e)
        {
            ccSizeFrom.IsEnabled = cbSizeFrom.IsChecked.Value;
            if (!ccSizeFrom.IsEnabled)
            {
                tbSizeFrom.ClearValidationError();
                cbbSizeFrom.ClearValidationError();
            }
        }

        /// <summary>
        /// Mirror of the Size From handler, for the ccSizeTo container and its value box and unit
        /// combo.
        /// </summary>
        private void CbSizeTo_Click(object sender, RoutedEventArgs e)
        {
            ccSizeTo.IsEnabled = cbSizeTo.IsChecked.Value;
            if (!ccSizeTo.IsEnabled)
            {
                tbSizeTo.ClearValidationError();
                cbbSizeTo.ClearValidationError();
            }
        }

        #endregion
    }
}
