/*
 * Adapts two delegates to WPF's ICommand: Execute runs the action and CanExecute returns the
 * predicate's result, and both ignore the parameter. CanExecuteChanged subscriptions are forwarded
 * to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own cycles and this
 * class never raises the event itself.
 */
using System;
using System.Windows.Input;

namespace ManagementServer.ServerAdministration
{
    public class CommandHandler : ICommand
    {
        private readonly Action action;
        private readonly Func<bool> canExecute;

        public CommandHandler(Action action, Func<bool> canExecute)
        {
            this.action = action;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter)
        {
            return canExecute.Invoke();
        }

        public void Execute(object parameter)
        {
            action.Invoke();
        }
    }
}
