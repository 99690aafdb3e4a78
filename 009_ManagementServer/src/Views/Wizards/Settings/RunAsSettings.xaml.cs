/*
 * Provides the wizard page that chooses whether a job runs as the logged-in user or as a specific
 * user given by domain, user name and password. Validate appends one localized message per failing
 * field to the shared list, marks that field and focuses the first invalid one. EnableControls
 * keeps the specific-user group and the check button in step with the radio buttons and is rerun
 * on load and on each radio change. The check button sends the credentials to the management
 * service asynchronously and reports the result in an alert.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.ManagementService;
using Telerik.Windows.Controls;
using ApplicationStrings = ManagementServer.Assets.Resources.ApplicationStrings;
using ManagementServer.Controls;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers.Extensions;
using Encryption;
using ManagementServer.Helpers;

namespace ManagementServer.Views.Wizards.Settings
{
    public partial class RunAsSettings : UserControl
    {
        public RunAsSettings()
        {
            InitializeComponent();
            // At this point the properties still hold their defaults (false), so the button starts
            // disabled; EnableControls recomputes it on Loaded, after the host has set them.
            btnCheckCredentials.IsEnabled = AgentConnected && SupportsTestCredentials;
            Loaded += OnRunAsSettingsLoaded;
        }

        public Guid AgentGuid { get; set; }
        public bool AgentConnected { get; set; }
        public bool SupportsTestCredentials { get; set; }

        public bool Validate(ref List<string> alertMessages)
        {
            var isValid = true;

            tbDomainName.ClearValidationError();
            tbRunAsUserName.ClearValidationError();
            tbPassword.ClearValidationError();

            // Compared with false rather than read via Value, so an indeterminate (null) state
            // does not trigger this message.
            if (rbRunAsLoggedInUser.IsChecked == false && rbRunAsSpecificUser.IsChecked == false)
            {
                string alertMessage = ApplicationStrings.RunAsUserIsRequired;
                alertMessages.Add(alertMessage);
                isValid = false;
            }

            // The credential fields are checked only for the specific-user choice; with the
            // logged-in choice their contents are ignored.
            if (rbRunAsSpecificUser.IsChecked.Value)
            {
                // The domain may be empty, but is limited to 50 characters, so 51 fails.
                if (tbDomainName.Text.Length > 50)
                {
                    string alertMessage = ApplicationStrings.RunAsDomainNameIsRestrictedTo50Characters;
                    alertMessages.Add(alertMessage);
                    tbDomainName.SetValidation(alertMessage);
                    tbDomainName.RaiseValidationError();
                    // The focus is taken only while isValid is still true, so the first failing
                    // field in page order keeps it.
                    if (isValid)
                        tbDomainName.Focus();
                    isValid = false;
                }
                // The if/else-if yields at most one message per field: an empty name reports
                // "required", never the length limit.
                if (string.IsNullOrEmpty(tbRunAsUserName.Text))
                {
                    string alertMessage = ApplicationStrings.RunAsUserNameIsRequired;
                    alertMessages.Add(alertMessage);
                    tbRunAsUserName.SetValidation(alertMessage);
                    tbRunAsUserName.RaiseValidationError();
                    if (isValid)
                        tbRunAsUserName.Focus();
                    isValid = false;
                }
                else if (tbRunAsUserName.Text.Length > 50)
                {
                    string alertMessage = ApplicationStrings.RunAsUserNameIsRestrictedTo50Characters;
                    alertMessages.Add(alertMessage);
                    tbRunAsUserName.SetValidation(alertMessage);
                    tbRunAsUserName.RaiseValidationError();
                    if (isValid)
                        tbRunAsUserName.Focus();
                    isValid = false;
                }
                // Uses the Password property, the same one that is encrypted and sent by the
                // credential check; the limit is 256 characters.
                if (string.IsNullOrEmpty(tbPassword.Password))
                {
                    string alertMessage = ApplicationStrings.RunAsUserPasswordIsRequired;
                    alertMessages.Add(alertMessage);
                    tbPassword.SetValidation(alertMessage);
                    tbPassword.RaiseValidationError();
                    if (isValid)
                        tbPassword.Focus();
                    isValid = false;
                }
                else if (tbPassword.Password.Length > 256)
                {
                    string alertMessage = ApplicationStrings.RunAsUserPasswordIsRestrictedTo256Characters;
                    alertMessages.Add(alertMessage);
                    tbPassword.SetValidation(alertMessage);
                    tbPassword.RaiseValidationError();
                    if (isValid)
                        tbPassword.Focus();
                    isValid = false;
                }
            }
            return isValid;
        }

        private void OnRunAsSettingsLoaded(object sender, RoutedEventArgs e)
        {
            EnableControls();
        }

        private void OnRunAsLoggedInUserRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            EnableControls();
        }

        private void OnRunAsSpecificUserRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            EnableControls();
        }

        private void EnableControls()
        {
            // Both the group and the button follow the specific-user radio button; the button also
            // needs a connected agent that supports the credential test.
            ccRunAsSpecificuser.IsEnabled = rbRunAsSpecificUser.IsChecked.Value;
            btnCheckCredentials.IsEnabled = rbRunAsSpecificUser.IsChecked.Value && AgentConnected && SupportsTestCredentials;
            // Clears the marks on the user name and password so errors from an earlier Validate
            // don't remain on fields that are now disabled.
            if (!ccRunAsSpecificuser.IsEnabled)
            {
                tbRunAsUserName.ClearValidationError();
                tbPassword.ClearValidationError();
            }
        }

        private void OnCheckCredentialsButtonClick(object sender, RoutedEventArgs e)
        {
            // A new client is created on each click, so each test has its own completion handler.
            var managementServiceClientFactory = new ManagementServiceClientFactory();
            var client = managementServiceClientFactory.Create(null);

            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            EventHandler<TestCredentialsCompletedEventArgs> testCredentialsCompleted = null;
            testCredentialsCompleted = (s1, e1) =>
                                           {
                                               // Removes itself first so it runs once per request,
                                               // even when the call fails.
                                               client.TestCredentialsCompleted -= testCredentialsCompleted;
                                               // On a service error, the error goes to
                                               // WcfExceptions.HandleWcfException and no credential
                                               // alert is shown.
                                               if (e1.Error != null)
                                               {
                                                   WcfExceptions.HandleWcfException(e1.Error);
                                                   return;
                                               }

                                               // The success alert uses the application's
                                               // RadInfoStyle; the failure alert keeps the default
                                               // style.
                                               bool accessGranted = e1.Result;
                                               if (accessGranted)
                                               {
                                                   var parameters = new DialogParameters();
                                                   parameters.ContentStyle = Application.Current.Resources["RadInfoStyle"] as Style;
                                                   parameters.Header = ApplicationStrings.Credentials;
                                                   parameters.Content = ApplicationStrings.AccessGranted;                                           
                                                   RadWindow.Alert(parameters);
                                               }
                                               else
                                               {
                                                   var parameters = new DialogParameters();
                                                   parameters.Header = ApplicationStrings.Credentials;
                                                   parameters.Content = ApplicationStrings.InvalidCredentials;
                                                   RadWindow.Alert(parameters);
                                               }
                                           };
            // The handler is attached before the call starts so the completion cannot be missed.
            client.TestCredentialsCompleted += testCredentialsCompleted;
            // The domain and user name are sent as typed, and only the password goes through
            // EncryptionUtility.Encrypt; the result comes back through the handler above.
            client.TestCredentialsAsync(AgentGuid, tbDomainName.Text, tbRunAsUserName.Text, EncryptionUtility.Encrypt(tbPassword.Password));
        }    
    }
}
