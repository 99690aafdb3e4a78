/*
 * Contract for showing errors, warnings, plain messages and confirmations to the user, leaving how
 * each dialog is displayed to the implementing class.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace ManagementServer.Helpers
{
    public interface IDialogService
    {
        void ShowError(string message, string title, string buttonText, Action afterHideCallback);
        void ShowError(Exception error, string title, string buttonText, Action afterHideCallback);
        void ShowWcfError(Exception error);
        void ShowMessageBox(string message, string title);
        void ShowWarning(string message);
        void ShowWarning(string message, string title);
        /// <summary>
        /// The confirm result arrives through the Telerik window-closed callback rather than a
        /// return value.
        /// </summary>
        void ShowConfirm(string message, string title, EventHandler<WindowClosedEventArgs> callback);
        void ShowMessage(string message, string title, string buttonText, Action afterHideCallback);
        /// <summary>
        /// The two-button overload reports the user's choice to its callback as a bool.
        /// </summary>
        void ShowMessage(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback);
    }
}
