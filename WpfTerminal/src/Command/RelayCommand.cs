/*
 * Wraps an execute action and an optional predicate as a WPF ICommand, so view models can bind
 * buttons to lambdas. Enablement is re-queried through the global command manager rather than
 * raised by the command itself.
 */
using System;
using System.Windows.Input;

namespace WpfTerminal.Command
{
    /// <summary>
    /// Passes the command parameter, cast to T, to the execute action; the predicate decides
    /// whether the command can run.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        #region Fields

        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        #endregion // Fields

        #region Constructor

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        #endregion // Constructor

        #region ICommand Members

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // A null predicate leaves the command always enabled. A parameter that is not a T
            // throws InvalidCastException.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }

        #endregion // ICommand Members
    }
}
