/*
 * Wraps delegates as an ICommand for data binding: Execute forwards its parameter to the supplied
 * action, and CanExecute asks the optional predicate, treating its absence as always enabled.
 * CanExecuteChanged is raised only when a caller invokes RaiseCanExecuteChanged after the
 * predicate's inputs change.
 */
using System;
using System.Windows.Input;

namespace Chimera.Common
{
    public class RelayCommandExt : ICommand
    {
        private readonly Action<Object> _execute;
        /// <summary>
        /// The predicate takes no parameter, so the command parameter never affects enablement.
        /// </summary>
        private readonly Func<bool> _canExecute;

        public event EventHandler CanExecuteChanged;

        public RelayCommandExt(Action<Object> execute)
            : this(execute, null)
        {
        }

        public RelayCommandExt(Action<Object> execute, Func<bool> canExecute)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(Object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(Object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
