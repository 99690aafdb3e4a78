/*
 * Runs the license activation dialog: a data form edits a LicenseActivationViewModel built from
 * the activation currently held by LicenseActivationService. OK first validates the form's text
 * boxes, then commits the edits and starts an asynchronous activation call. A one-shot completion
 * handler hides the busy indicator and stores the result back on the service. It then either
 * closes the dialog or alerts and returns the form to edit mode so the user can retry. The
 * firstTime flag makes the name box take focus only the first time the window gets focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using ManagementServer.ManagementService;
using System.ServiceModel;
using ManagementServer.ViewModel;
using ManagementServer.Helpers;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Assets.Resources;

namespace ManagementServer.Views.License
{
    public partial class LicenseActivationForm : RadWindow
    {
        /// <summary>
        /// Cleared on the first focus event, so later focus changes never move the caret back to
        /// the name box.
        /// </summary>
        bool firstTime = true;

        public LicenseActivationForm()
        {
            InitializeComponent();

            // Puts the data form into edit mode at construction; the completion handler calls
            // BeginEdit again after a failed attempt, because OnOkButtonClick commits the edit.
            dataForm.BeginEdit();
        }

        public void ShowDialog()
        {
            // Each call builds a new view model from whatever activation the service holds at that
            // moment, so reopening the dialog shows the latest stored state.
            LicenseActivationViewModel viewModel =
                new LicenseActivationViewModel(LicenseActivationService.LicenseActivation);
            dataForm.CurrentItem = viewModel;

            base.ShowDialog();
        }

        /// <summary>
        /// Returns whether the form may be submitted, marking every failing box. Focus goes to the
        /// first failure only, because Focus is called only while isValid is still true. For
        /// example, with an empty license key and a missing serial number, both boxes are marked
        /// but the license key box gets focus.
        /// </summary>
        private bool IsValid(LicenseActivationViewModel viewModel)
        {
            // Errors from an earlier click are removed first so that only this pass's failures are
            // shown.
            dataForm.ValidationSummary.Errors.Clear();

            Object licenseKeyControl = dataForm.FindNameInContent("tbLicenseKey") as TextBox;
            if (licenseKeyControl == null)
            {
                throw new Exception("Failed to find LicenseKey text box");
            }

            Object seedValueControl = dataForm.FindNameInContent("tbSerialNumber") as TextBox;
            if (seedValueControl == null)
            {
                throw new Exception("Failed to find SerialNumber text box");
            }

            Object offlineActivationKeyControl = dataForm.FindNameInContent("tbOfflineActivationKey") as TextBox;
            if (offlineActivationKeyControl == null)
            {
                throw new Exception("Failed to find OfflineActivationKey text box");
            }

            (licenseKeyControl as TextBox).ClearValidationError();
            (seedValueControl as TextBox).ClearValidationError();
            (offlineActivationKeyControl as TextBox).ClearValidationError();

            // Runs the form's own item validation first; the checks below can only turn a true
            // result into false, never the reverse.
            bool isValid = dataForm.ValidateItem();

            // Evaluation activations need no key, serial number or offline key, so only the form's
            // own validation applies.
            if (viewModel.IsEvaluation)
                return isValid;

            if (string.IsNullOrEmpty((licenseKeyControl as TextBox).Text))
            {
                (licenseKeyControl as TextBox).SetValidation("License key is required");
                (licenseKeyControl as TextBox).RaiseValidationError();
                if (isValid)
                    (licenseKeyControl as TextBox).Focus();
                isValid = false;
            }

            // The serial number is checked only when the view model shows that field.
            if (viewModel.IsSeedNumberVisible)
            {
                if (!viewModel.SerialNumber.HasValue)
                {
                    (seedValueControl as TextBox).SetValidation("Serial Number is required");
                    (seedValueControl as TextBox).RaiseValidationError();
                    if (isValid)
                        (seedValueControl as TextBox).Focus();
                    isValid = false;
                }
            }

            if (viewModel.IsOfflineActivation && string.IsNullOrEmpty(viewModel.OfflineActivationKey))
            {
                (offlineActivationKeyControl as TextBox).SetValidation("Offline Activation Key is required");
                (offlineActivationKeyControl as TextBox).RaiseValidationError();
                if (isValid)
                    (offlineActivationKeyControl as TextBox).Focus();
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Stops on validation failure without touching the busy state. Otherwise it commits the
        /// form's pending edits into the view model and then sends them.
        /// </summary>
        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            LicenseActivationViewModel viewModel = dataForm.CurrentItem as LicenseActivationViewModel;

            if (!IsValid(viewModel))
            {
                return;
            }

            // Cleared again inside the completion handler, whether the call succeeded or failed.
            busyIndicator.IsBusy = true;
            dataForm.CommitEdit();
            ActivateLicense(viewModel);
        }

        /// <summary>
        /// Sends the view model's values through the shared LicenseActivationService and handles
        /// the completion once. The handler variable is declared before the lambda so the lambda
        /// can unsubscribe itself.
        /// </summary>
        private void ActivateLicense(LicenseActivationViewModel viewModel)
        {
            if (viewModel.IsOfflineActivation && string.IsNullOrEmpty(viewModel.OfflineActivationKey))
            {
                throw new Exception(ApplicationStrings.AnOfflineActivationKeyIsRequired);
            }

            // The key is cleared before sending, so an evaluation always goes out with an empty
            // license key.
            if (viewModel.IsEvaluation)
                viewModel.LicenseKey = string.Empty;

            EventHandler<ActivateLicenseCompletedEventArgs> licenseActivationCompletedHandler = null;
            licenseActivationCompletedHandler = (EventHandler<ActivateLicenseCompletedEventArgs>)
                ((o, r) =>
                {
                    // Unsubscribes first so the handler runs once, and a later OK click adds only
                    // its own handler to the shared event.
                    LicenseActivationService.LicenseActivationCompleted -= licenseActivationCompletedHandler;
                    busyIndicator.IsBusy = false;

                    if (r.Error != null)
                    {
                        if (r.Error is System.ServiceModel.FaultException<LicenseServerUnavailableFault>)
                        {
                            FaultException<LicenseServerUnavailableFault> fault =
                                r.Error as System.ServiceModel.FaultException<LicenseServerUnavailableFault>;
                            RadWindow.Alert(new DialogParameters
                            {
                                Header = ApplicationStrings.LicenseServerUnavailable,
                                Content = fault.Message
                            });
                            // The view model is flagged and assigned to the form again, so the
                            // form is working on the flagged item when the user retries.
                            viewModel.IsLicenseServerUnavailable = true;
                            dataForm.CurrentItem = viewModel;
                        }
                        else
                        {
                            r.Error.HandleWcfException();
                        }
                        // Errors leave the dialog open and back in edit mode for another attempt.
                        dataForm.BeginEdit();
                        return;
                    }

                    // The service keeps the returned activation, which the next ShowDialog reads.
                    LicenseActivationService.LicenseActivation = r.Result;
                    ManagementServerLicenseActivation license = LicenseActivationService.LicenseActivation;
                    if (license != null && license.Enabled)
                    {
                        DialogParameters param = new DialogParameters();
                        param.ContentStyle = Application.Current.Resources["RadInfoStyle"] as Style;
                        param.Header = ApplicationStrings.LicenseActivation;
                        param.Content = ApplicationStrings.LicenseActivatedSuccessfullyThankYouForChoosingAlsaNix;
                        RadWindow.Alert(param);
                    }
                    else if ((license != null &&
                             !license.Enabled) ||
                        (license == null &&
                         !string.IsNullOrEmpty(viewModel.LicenseKey)))
                    {
                        RadWindow.Alert(new DialogParameters
                        {
                            Header = ApplicationStrings.LicenseActivation,
                            Content = ApplicationStrings.FailedToActivateLicense
                        });
                        dataForm.BeginEdit();
                        return;
                    }

                    Close();
                });

            LicenseActivationService.LicenseActivationCompleted += licenseActivationCompletedHandler;
            LicenseActivationService.ActivateLicenseAsync(
                viewModel.Name, viewModel.CompanyName, viewModel.EmailAddress, viewModel.LicenseKey,
                viewModel.SerialNumber, viewModel.IsOfflineActivation, viewModel.OfflineActivationKey);
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Moves focus to the name box once, if the form's content contains a box with that name.
        /// </summary>
        private void OnChildWindowGotFocus(object sender, RoutedEventArgs e)
        {
            if (firstTime)
            {
                Object nameControl = dataForm.FindNameInContent("tbName") as TextBox;
                if (nameControl != null)
                {
                    (nameControl as TextBox).Focus();
                }
                firstTime = false;
            }
        }
    }
}
