// Stand-in for Prism's delegate commands: a command that runs an action, may ask a function whether it can run,
// and tells its listeners to ask again when RaiseCanExecuteChanged is called.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            this.executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            // A null canExecuteMethod is accepted here and means always executable, while Prism's
            // DelegateCommand throws ArgumentNullException when either delegate is null.
            this.canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter) => canExecuteMethod == null || canExecuteMethod(parameter);

        public void Execute(T parameter) => executeMethod(parameter);

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute((T)parameter);

        void ICommand.Execute(object parameter) => Execute((T)parameter);
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), canExecuteMethod == null ? (Func<object, bool>)null : o => canExecuteMethod())
        {
            if (executeMethod == null) throw new ArgumentNullException(nameof(executeMethod));
        }

        public bool CanExecute() => CanExecute(null);

        public void Execute() => Execute(null);
    }
}
