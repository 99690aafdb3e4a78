/*
 * Provides the wizard page for log creation and email notification options. Validate requires one
 * of three log options and, when email logging is checked, also requires valid email settings and
 * one of four email conditions. A single EmailSettings dialog is created in the constructor and
 * reused, so values entered through the settings button are the ones Validate checks later.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using ApplicationStrings = ManagementServer.Assets.Resources.ApplicationStrings;

namespace ManagementServer.Views.Wizards.Settings
{
    public partial class NotificationSettings : UserControl
    {
        public NotificationSettings()
        {
            InitializeComponent();
            EmailSettings = new EmailSettings();
        }

        public EmailSettings EmailSettings { get; set; }

        public bool Validate(ref List<string> alertMessages)
        {
            var isValid = true;

            if (!rbNone.IsChecked.Value && !rbSummary.IsChecked.Value && !rbDetail.IsChecked.Value)
            {
                alertMessages.Add("Log Creation Option is required");
                isValid = false;
            }

            if (cbEmailLog.IsChecked.Value)
            {
                // EmailSettings adds its own messages to the shared list.
                if (!EmailSettings.Validate(ref alertMessages))
                {
                    // The dialog is opened only when no earlier problem was found, giving the user
                    // a chance to fix the email settings directly.
                    if(isValid)
                        EmailSettings.ShowDialog();
                    isValid = false;
                }

                if (!rbEmailOnMessagesErrorsWarnings.IsChecked.Value && !rbEmailOnErrorsWarnings.IsChecked.Value && !rbEmailOnErrors.IsChecked.Value && !rbEmailAlways.IsChecked.Value)
                {
                    alertMessages.Add("Email Notification Option Condition is required");
                    isValid = false;
                }
            }

            return isValid;           
        }

        private void CbEmailLog_Click(object sender, RoutedEventArgs e)
        {
            // The email option group is enabled only while the email log box is checked.
            ccEmailLog.IsEnabled = cbEmailLog.IsChecked.Value;
        }

        private void BtnEmailSettings_Click(object sender, RoutedEventArgs e)
        {
            EmailSettings.SetCheckEmailSettingButtonVisibility();
            EmailSettings.ShowDialog();
        }          
    }
}
