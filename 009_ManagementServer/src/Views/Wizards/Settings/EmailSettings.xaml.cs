/*
 * Backs an email settings dialog where the user enters sender, SMTP server, authentication, retry,
 * timeout and recipient values. Validate checks each field in turn, marks the failing controls and
 * collects their messages; the OK handler runs it and either shows the messages or closes with a
 * true DialogResult. SetCheckEmailSettingButtonVisibility decides from Agent and the required
 * fields whether the test button is enabled, and writes the reasons into a shared StringBuilder
 * that the tooltip reads when it loads. The field change handlers and the window load re-run that
 * check. The test handler packs the current values into a BasePolicySettings and sends it through
 * a service client, then reports the result from a one-time completion handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.AgentsAndGroups;
using Telerik.Windows.Controls;

namespace ManagementServer.Views.Wizards.Settings
{
    public partial class EmailSettings
    {
        #region Members

        /// <summary>
        /// Written only by SetCheckEmailSettingButtonVisibility and read only by
        /// OnTestEmailSettingsTooltipLoaded, so the tooltip shows the reasons from the most recent
        /// recompute.
        /// </summary>
        private readonly StringBuilder emailSettingsButtonHelpStringBuilder = new StringBuilder();

        #endregion

        #region Attributes

        /// <summary>
        /// A null Agent means no agent is selected; SetCheckEmailSettingButtonVisibility then keeps
        /// the test button disabled. The test handler passes its AgentGuid to the service.
        /// </summary>
        public IAgentModel Agent { get; set; }

        #endregion

        #region Constructor

        public EmailSettings()
        {
            InitializeComponent();
            // An empty group separator makes the port display without digit grouping, e.g. 8080
            // rather than 8,080.
            tbSMTPServerPort.NumberFormatInfo = new NumberFormatInfo { NumberGroupSeparator = String.Empty };
        }

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Runs every check even after one fails, so alertMessages gets one entry per failed check.
        /// Messages are appended to the caller's list, which is never cleared here. Focus goes only
        /// to the first failing control, because each later Focus call is guarded by isValid before
        /// isValid is set to false. Returns true only when no check failed.
        /// </summary>
        public bool Validate(ref List<string> alertMessages)
        {
            bool isValid = true;

            //clear previous validation errors
            tbName.ClearValidationError();
            // All marks are cleared first so that a field fixed since the last run no longer shows
            // an error.
            tbEmailAddress.ClearValidationError();
            tbSMTPServerAddress.ClearValidationError();
            tbSMTPServerPort.ClearValidationError();
            tbUsername.ClearValidationError();
            tbPassword.ClearValidationError();
            tbRetries.ClearValidationError();
            tbTimeout.ClearValidationError();
            tbRecipientsTo.ClearValidationError();
            tbRecipientsCC.ClearValidationError();

            #region Email Sender Name

            //Email Sender Name must not be null and 'Email Sender Name' maximum length must be 50 characters
            if (String.IsNullOrEmpty(tbName.Text))
            {
                const string errorMessage = ApplicationStrings.EmailSenderNameIsRequired;
                alertMessages.Add(errorMessage);
                tbName.SetValidation(errorMessage);
                tbName.RaiseValidationError();
                // The sender name is checked first, so it can take focus without testing isValid.
                tbName.Focus();

                isValid = false;
            }
            else if (tbName.Text.Length > 50)
            {
                const string errorMessage = ApplicationStrings.EmailSenderNameIsRestrictedTo50Characters;
                alertMessages.Add(errorMessage);
                tbName.SetValidation(errorMessage);
                tbName.RaiseValidationError();
                tbName.Focus();

                isValid = false;
            }

            #endregion

            #region Sender Email Address

            //Sender Email Address must not be null and 'Sender Email Address' maximum length must be 128 characters
            if (String.IsNullOrEmpty(tbEmailAddress.Text))
            {
                const string errorMessage = ApplicationStrings.SenderEmailAddressIsRequired;
                alertMessages.Add(errorMessage);
                tbEmailAddress.SetValidation(errorMessage);
                tbEmailAddress.RaiseValidationError();

                // The if guards only the Focus call; isValid = false is a separate statement and
                // runs in every case.
                if (isValid) tbEmailAddress.Focus(); isValid = false;
            }
            else if (tbEmailAddress.Text.Length > 128)
            {
                const string errorMessage = ApplicationStrings.SenderEmailAddressIsRestrictedTo128Characters;
                alertMessages.Add(errorMessage);
                tbEmailAddress.SetValidation(errorMessage);
                tbEmailAddress.RaiseValidationError();

                if (isValid) tbEmailAddress.Focus(); isValid = false;
            }

            //Sender Email Address must be a valid email address
            if (!tbEmailAddress.Text.IsEmailValid())
            {
                // This format check runs even when the required or length check above has already
                // failed, so one field can add two messages. For example, empty text adds the
                // required message, and also the invalid message if IsEmailValid rejects empty
                // text.
                const string errorMessage = ApplicationStrings.SenderEmailAddressIsInvalid;
                alertMessages.Add(errorMessage);
                tbEmailAddress.SetValidation(errorMessage);
                tbEmailAddress.RaiseValidationError();

                if (isValid) tbEmailAddress.Focus(); isValid = false;
            }

            #endregion

            #region SMTP Server Address / Port

            //SMTP Server Address must not be null and 'SMTP Server Address' maximum length must be 50 characters
            if (String.IsNullOrEmpty(tbSMTPServerAddress.Text))
            {
                const string errorMessage = ApplicationStrings.SmtpServerAddressIsRequired;
                alertMessages.Add(errorMessage);
                tbSMTPServerAddress.SetValidation(errorMessage);
                tbSMTPServerAddress.RaiseValidationError();

                if (isValid) tbSMTPServerAddress.Focus(); isValid = false;
            }
            else if (tbSMTPServerAddress.Text.Length > 50)
            {
                const string errorMessage = ApplicationStrings.SmtpServerAddressIsRestrictedTo50Characters;
                alertMessages.Add(errorMessage);
                tbSMTPServerAddress.SetValidation(errorMessage);
                tbSMTPServerAddress.RaiseValidationError();

                if (isValid) tbSMTPServerAddress.Focus(); isValid = false;
            }

            //SMTP Server Port must be between 0 and 2147483647
            if (!tbSMTPServerPort.ContentText.IsNumberValid())
            {
                // The port is checked through its ContentText rather than its numeric Value, using
                // the same IsNumberValid helper as retries and timeout.
                const string errorMessage = ApplicationStrings.SmtpServerPortMustBeBetween0_2147483647;
                alertMessages.Add(errorMessage);
                tbSMTPServerPort.SetValidation(errorMessage);
                tbSMTPServerPort.RaiseValidationError();

                if (isValid) tbSMTPServerPort.Focus(); isValid = false;
            }

            #endregion

            #region Authentication Username / Password

            // Username and password are checked only while authentication is ticked; otherwise any
            // leftover text in them is ignored.
            if (cbRequiresAuthentication.IsChecked.Value)
            {
                //Sender Username must not be null and 'Sender Username' maximum length must be 50 characters
                if (String.IsNullOrEmpty(tbUsername.Text))
                {
                    const string errorMessage = ApplicationStrings.SmtpServerAuthenticationUsernameIsRequired;
                    alertMessages.Add(errorMessage);
                    tbUsername.SetValidation(errorMessage);
                    tbUsername.RaiseValidationError();

                    if (isValid) tbUsername.Focus(); isValid = false;
                }
                else if (tbUsername.Text.Length > 50)
                {
                    const string errorMessage = ApplicationStrings.SmtpServerAuthenticationUsernameIsRestrictedTo50Characters;
                    alertMessages.Add(errorMessage);
                    tbUsername.SetValidation(errorMessage);
                    tbUsername.RaiseValidationError();

                    if (isValid) tbUsername.Focus(); isValid = false;
                }

                //Sender Password must not be null and 'Sender Password' maximum length must be 256 characters
                if (String.IsNullOrEmpty(tbPassword.Password))
                {
                    // The password is read from the Password property, and the same required and
                    // 256-character rules apply to it.
                    const string errorMessage = ApplicationStrings.SmtpServerAuthenticationPasswordIsRequired;
                    alertMessages.Add(errorMessage);
                    tbPassword.SetValidation(errorMessage);
                    tbPassword.RaiseValidationError();

                    if (isValid) tbPassword.Focus(); isValid = false;
                }
                else if (tbPassword.Password.Length > 256)
                {
                    const string errorMessage = ApplicationStrings.SmtpServerAuthenticationPasswordIsRestrictedTo256Characters;
                    alertMessages.Add(errorMessage);
                    tbPassword.SetValidation(errorMessage);
                    tbPassword.RaiseValidationError();

                    if (isValid) tbPassword.Focus(); isValid = false;
                }
            }

            #endregion

            #region Retries / Timeout

            //Retries must be a valid number
            if (!tbRetries.ContentText.IsNumberValid())
            {
                // Retries and timeout pass only IsNumberValid on their ContentText; no other range
                // is checked here.
                const string errorMessage = ApplicationStrings.RetriesIsInvalid;
                alertMessages.Add(errorMessage);
                tbRetries.SetValidation(errorMessage);
                tbRetries.RaiseValidationError();

                if (isValid) tbRetries.Focus(); isValid = false;
            }

            //Timeout must be a valid number
            if (!tbTimeout.ContentText.IsNumberValid())
            {
                const string errorMessage = ApplicationStrings.TimeoutIntervalIsInvalid;
                alertMessages.Add(errorMessage);
                tbTimeout.SetValidation(errorMessage);
                tbTimeout.RaiseValidationError();

                if (isValid) tbTimeout.Focus(); isValid = false;
            }

            #endregion

            #region Recipients To / CC

            //email_to must not be null and 'email_to' maximum length must be 128 characters
            if (String.IsNullOrEmpty(tbRecipientsTo.Text))
            {
                const string errorMessage = ApplicationStrings.RecipientEmailAddressIsRequired;
                alertMessages.Add(errorMessage);
                tbRecipientsTo.SetValidation(errorMessage);
                tbRecipientsTo.RaiseValidationError();

                if (isValid) tbRecipientsTo.Focus(); isValid = false;
            }
            else if (tbRecipientsTo.Text.Length > 128)
            {
                const string errorMessage = ApplicationStrings.RecipientEmailAddressIsRestrictedTo128Characters;
                alertMessages.Add(errorMessage);
                tbRecipientsTo.SetValidation(errorMessage);
                tbRecipientsTo.RaiseValidationError();

                if (isValid) tbRecipientsTo.Focus(); isValid = false;
            }

            //Recipients To must be a valid email addresses
            if (!tbRecipientsTo.Text.AreEmailsValid())
            {
                // Like the sender address, the recipients list is format-checked even when it is
                // empty or too long. AreEmailsValid judges the whole text, which can hold more
                // than one address.
                const string errorMessage = ApplicationStrings.RecipientToEmailAddressIsInvalid;
                alertMessages.Add(errorMessage);
                tbRecipientsTo.SetValidation(errorMessage);
                tbRecipientsTo.RaiseValidationError();

                if (isValid) tbRecipientsTo.Focus(); isValid = false;
            }

            //'email_cc' maximum length must be 128 characters
            if (tbRecipientsCC.Text.Length > 128)
            {
                // CC is optional, so it is not required to be filled in. Its length is always
                // checked, and its format only when it holds non-whitespace text; whitespace-only
                // CC passes both checks.
                const string errorMessage = ApplicationStrings.RecipientCcEmailAddressIsRestrictedTo128Characters;
                alertMessages.Add(errorMessage);
                tbRecipientsCC.SetValidation(errorMessage);
                tbRecipientsCC.RaiseValidationError();

                if (isValid) tbRecipientsCC.Focus(); isValid = false;
            }

            //Recipients CC must be a valid email addresses (if given)
            if (!String.IsNullOrWhiteSpace(tbRecipientsCC.Text) && !tbRecipientsCC.Text.AreEmailsValid())
            {
                const string errorMessage = ApplicationStrings.RecipientCcEmailAddressIsInvalid;
                alertMessages.Add(errorMessage);
                tbRecipientsCC.SetValidation(errorMessage);
                tbRecipientsCC.RaiseValidationError();

                if (isValid) tbRecipientsCC.Focus(); isValid = false;
            }

            #endregion

            // False if any check above failed, even when later fields were valid.
            return isValid;
        }

        /// <summary>
        /// Each agent flag is false when Agent is null, so the boolean expressions never
        /// dereference a null Agent. The button is enabled only when an agent is selected, its
        /// service is available, it supports the test, and the required fields are filled in. The
        /// help text is then rebuilt, and it gets entries only while the button is disabled.
        /// </summary>
        public void SetCheckEmailSettingButtonVisibility()
        {
            bool agentSelected = Agent != null;
            bool nsServiceAvailable = Agent != null && Agent.IsNsServiceAvailable;
            bool supportsTestEmailSettings = Agent != null && Agent.SupportsTestEmailSettings;

            // Username and password count only when authentication is checked; otherwise the three
            // address fields and the port alone decide the result. Whitespace-only text counts as missing here,
            // while Validate rejects only empty text.
            bool requiredFieldsPopulated = !String.IsNullOrWhiteSpace(tbEmailAddress.Text) && // EmailSendFrom
                                           !String.IsNullOrWhiteSpace(tbSMTPServerAddress.Text) && // EmailSMTPHost
                                           tbSMTPServerPort.Value.HasValue && // EmailSMTPPort
                                           !String.IsNullOrWhiteSpace(tbRecipientsTo.Text) && // EmailSendTo
                                           (!cbRequiresAuthentication.IsChecked.Value || // EmailSMTPAuthenticate
                                            (cbRequiresAuthentication.IsChecked.Value &&
                                             !String.IsNullOrWhiteSpace(tbUsername.Text) && // EmailSMTPUserName
                                             !String.IsNullOrWhiteSpace(tbPassword.Password) // EmailSMTPPassword
                                             )
                                            );

            // Agent.IsConnected is not part of this condition; it only adds a message to the help
            // text below.
            btnTestEmailSettings.IsEnabled = agentSelected && nsServiceAvailable && supportsTestEmailSettings && requiredFieldsPopulated;

            // Cleared on every call so the reasons from an earlier state do not pile up; with the
            // button enabled the builder stays empty.
            emailSettingsButtonHelpStringBuilder.Clear();

            if (!btnTestEmailSettings.IsEnabled)
            {
                if (!agentSelected)
                    emailSettingsButtonHelpStringBuilder.AppendLine(ApplicationStrings.EmailSettingsCanOnlyBeTestedWhenConnectedToASpecificAgent);

                // IsConnected is read only inside this branch because Agent may be null.
                if (agentSelected)
                {
                    if (!Agent.IsConnected)
                        emailSettingsButtonHelpStringBuilder.AppendLine(ApplicationStrings.BackupClientServiceIsOffline);

                    if (!supportsTestEmailSettings)
                        emailSettingsButtonHelpStringBuilder.AppendLine(ApplicationStrings.EmailSettingsCanOnlyBeTestedOnBackupClientsGreaterThanV12Dot0);
                }

                // With no agent selected this flag is also false, so both the no-agent message and
                // the unavailable message appear.
                if (!nsServiceAvailable)
                    emailSettingsButtonHelpStringBuilder.AppendLine(ApplicationStrings.ConnectionStatusBackupClientUnavailable);

                if (!requiredFieldsPopulated)
                {
                    emailSettingsButtonHelpStringBuilder.AppendLine(ApplicationStrings.OneOrMoreRequiredFieldsAreMissing);

                    // An extra line names the authentication fields only while authentication is
                    // ticked, since only then do they count toward the required fields.
                    if (cbRequiresAuthentication.IsChecked.Value)
                        emailSettingsButtonHelpStringBuilder.AppendLine(ApplicationStrings.RequiredFieldsForSMTPAuthentication);
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Closes only when Validate passes; otherwise it shows every collected message and stays
        /// open so the user can correct the fields.
        /// </summary>
        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            var alertMessages = new List<string>();
            if (!Validate(ref alertMessages))
            {
                // ToMultilineString joins the messages so they appear together in a single alert.
                RadWindow.Alert(alertMessages.ToMultilineString());
                return;
            }

            // A true DialogResult tells the opener that the entered values passed validation.
            DialogResult = true;
            Close();
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Does not call Validate; it sends whatever the controls hold at the moment of the click.
        /// The only guard is a non-null port value.
        /// </summary>
        private void OnTestEmailSettingsButtonClick(object sender, RoutedEventArgs e)
        {
            // The port is cast from Value.Value below, so a missing number has to be stopped here
            // with the range message.
            if (!tbSMTPServerPort.Value.HasValue)
            {
                RadWindow.Alert(ApplicationStrings.SmtpServerPortMustBeBetween0_2147483647);
                return;
            }

            // A new client is created on each click, and each one gets its own completion handler.
            var managementServiceClient = new ManagementServiceClientFactory().Create();
            // The variable is declared as null first so the lambda can refer to itself when it
            // unsubscribes.
            EventHandler<TestEmailSettingsCompletedEventArgs> testEmailSettingsCompleted = null;
            testEmailSettingsCompleted = (s1, e1) =>
            {
                // Unsubscribing first makes the handler run once per request on this client.
                managementServiceClient.TestEmailSettingsCompleted -= testEmailSettingsCompleted; // Unsubscribe from event after completed
                
                // Exception Processing
                if (e1.Error != null)
                {
                    // On error the handler returns before reading Result, because reading Result
                    // on failed async event args throws the stored error.
                    WcfExceptions.HandleWcfException(e1.Error);
                    return;
                }

                var emailSent = e1.Result;
                if (emailSent)
                {
                    // Success uses the RadInfoStyle resource from the application resources; the
                    // failure alert below uses the default alert style.
                    RadWindow.Alert(new DialogParameters()
                                    {
                                        ContentStyle = Application.Current.Resources["RadInfoStyle"] as Style,
                                        Header = ApplicationStrings.TestEmailSettings,
                                        Content = ApplicationStrings.TestEmailSentSuccessfully,
                                    });

                    return;
                }

                RadWindow.Alert(new DialogParameters()
                                {
                                    Header = ApplicationStrings.TestEmailSettings,
                                    Content = ApplicationStrings.TestEmailNotSentSuccessfullyPleaseCheckYourEmailSettingsForAnyErrors
                                });
            };

            // The snapshot copies every control even when a field is not in use, e.g. the username
            // while authentication is unticked. The password is encrypted by EncryptionUtility
            // before it is sent. Retries and timeout are converted to nullable ints.
            var emailSettings = new BasePolicySettings()
                                {
                                    EmailSendName = tbName.Text,
                                    EmailSendFrom = tbEmailAddress.Text,
                                    EmailSMTPHost = tbSMTPServerAddress.Text,
                                    EmailSMTPPort = (int)tbSMTPServerPort.Value.Value,
                                    EmailUseSsl = cbUseSSL.IsChecked,
                                    EmailSMTPAuthenticate = cbRequiresAuthentication.IsChecked,
                                    EmailSMTPUserName = tbUsername.Text,
                                    EmailSMTPPassword = Encryption.EncryptionUtility.Encrypt(tbPassword.Password),
                                    EmailSendTo = tbRecipientsTo.Text,
                                    EmailSendCc = tbRecipientsCC.Text,
                                    EmailRetries = tbRetries.ContentText.ToNullableInt32(),
                                    EmailTimeout = tbTimeout.ContentText.ToNullableInt32()
                                };

            // The handler is subscribed before the async call starts so that its completion is not
            // missed.
            managementServiceClient.TestEmailSettingsCompleted += testEmailSettingsCompleted;
            // AgentGuid identifies which agent performs the test send.
            managementServiceClient.TestEmailSettingsAsync(Agent.AgentGuid, emailSettings);
        }

        private void OnRequiresAuthenticationCheckBoxClick(object sender, RoutedEventArgs e)
        {
            // The authentication section is enabled only while the box is ticked.
            ccAuthentication.IsEnabled = cbRequiresAuthentication.IsChecked.Value;
            if (!ccAuthentication.IsEnabled)
            {
                // Validate skips these two fields while authentication is off, so their old error
                // marks are removed here.
                tbUsername.ClearValidationError();
                tbPassword.ClearValidationError();
            }
            
            // Toggling authentication changes which fields are required, so the button state and
            // help text are recomputed.
            SetCheckEmailSettingButtonVisibility();
        }

        private void OnEmailAddressTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each field in the required set recomputes the button state as it changes.
            SetCheckEmailSettingButtonVisibility();
        }

        private void OnSmtpServerAddressTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            SetCheckEmailSettingButtonVisibility();
        }

        private void OnRecipientsToTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            SetCheckEmailSettingButtonVisibility();
        }

        private void OnUsernameTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            SetCheckEmailSettingButtonVisibility();
        }

        private void OnPasswordTextBoxPasswordChanged(object sender, RoutedEventArgs e)
        {
            SetCheckEmailSettingButtonVisibility();
        }

        /// <summary>
        /// Sets the initial button state and help text once the controls hold their loaded values.
        /// </summary>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            SetCheckEmailSettingButtonVisibility();
        }

        private void OnTestEmailSettingsTooltipLoaded(object sender, RoutedEventArgs e)
        {
            // The handler is wired to a TextBlock, which it updates in place.
            var tooltipTextBlock = (TextBlock)sender;

            var tooltipMessage = emailSettingsButtonHelpStringBuilder.ToString();

            // The text is copied when the tooltip loads, so it shows the builder contents at that
            // moment.
            tooltipTextBlock.Text = tooltipMessage;
        }

        #endregion

        #endregion
    }
}
