/*
 * Base page for wizard steps that runs a validation hook on a BackgroundWorker. Subclasses
 * override Validate, and OnValidateCompleted raises ValidateCompleted with the page as sender.
 */
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using ManagementServer.ManagementService;
using ManagementServer.Client.Common;


namespace ManagementServer.Views
{
    public class WizardPage : Page
    {
        private BackgroundWorker bw = new BackgroundWorker();

        public string Header { get; set; }
        public Control DefaultControl { get; set; }

        public event RunWorkerCompletedEventHandler ValidateCompleted;

        public WizardPage()
        {
            bw.DoWork += new DoWorkEventHandler(Validate);
        }

        public void ValidateAsync(object sender)
        {
            // A call made while validation is still running is ignored. The given sender reaches
            // Validate as e.Argument.
            if (!bw.IsBusy)
            {
                bw.RunWorkerAsync(sender);
            }
        }

        protected virtual void Validate(object sender, DoWorkEventArgs e)
        {

        }

        protected virtual void OnValidateCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ValidateCompleted != null)
                ValidateCompleted(this, e);
        }
    }
}
