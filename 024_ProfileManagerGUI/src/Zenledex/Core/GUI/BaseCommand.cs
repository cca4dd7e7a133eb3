/*
 * ICommand built from delegates. The command parameter is ignored by both CanExecute and Execute.
 */
using System;
using System.Windows.Input;

namespace Zenledex.Core.GUI
{
    /// <summary>
    /// Command that runs an action, enabled while the optional condition holds.
    /// </summary>
    public class BaseCommand : ICommand
    {
        private readonly Action execute;
        /// <summary>
        /// When null, CanExecute is always true.
        /// </summary>
        private readonly Func<bool> canExecute;

        public BaseCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Raised only through RaiseCanExecuteChanged, so bound controls re-query CanExecute only
        /// when that method is called.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute == null || canExecute();

        /// <summary>
        /// Does not check CanExecute first; a direct call runs the action even while the command is
        /// disabled.
        /// </summary>
        public void Execute(object parameter) => execute();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
