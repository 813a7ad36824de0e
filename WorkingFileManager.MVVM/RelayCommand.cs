using System;
using System.Diagnostics;
using System.Windows.Input;

namespace WorkingFileManager.MVVM
{
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="RelayCommand"/>.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <remarks>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        /// </remarks>
        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RelayCommand"/>.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Failing at construction surfaces a missing delegate at the point of creation rather
            // than on first Execute.
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // Every command created in DefaultFileCommandImplementations passes no predicate, so
            // all of them are always enabled.
            return _canExecute == null ? true : _canExecute(parameter);
        }

        /// <summary>
        /// Forwards to CommandManager, so WPF re-queries CanExecute by itself after input and focus
        /// changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            // CanExecute is not consulted here. Direct callers such as Save run the delegate
            // regardless of it.
            _execute(parameter);
        }

        #endregion // ICommand Members
    }
}
