// Stand-in for Prism (Prism.Commands): the command members this project calls, written from the callers.
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter) => CanExecuteCore(parameter);

        void ICommand.Execute(object parameter) => ExecuteCore(parameter);

        protected abstract bool CanExecuteCore(object parameter);

        protected abstract void ExecuteCore(object parameter);
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public DelegateCommand(Action execute) : this(execute, () => true)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public virtual Task Execute()
        {
            _execute();
            return Task.CompletedTask;
        }

        public virtual bool CanExecute() => _canExecute();

        protected override bool CanExecuteCore(object parameter) => CanExecute();

        protected override void ExecuteCore(object parameter) => Execute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, _ => true)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            if (execute == null) throw new ArgumentNullException(nameof(execute));
            _execute = t => { execute(t); return Task.CompletedTask; };
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public DelegateCommand(Func<T, Task> executeAsync)
        {
            _execute = executeAsync ?? throw new ArgumentNullException(nameof(executeAsync));
            _canExecute = _ => true;
        }

        public virtual Task Execute(T parameter) => _execute(parameter);

        public virtual bool CanExecute(T parameter) => _canExecute(parameter);

        protected override bool CanExecuteCore(object parameter) => CanExecute(Cast(parameter));

        protected override void ExecuteCore(object parameter) => Execute(Cast(parameter));

        /// <summary>
        /// A null parameter becomes default(T), so a value-type T runs the delegates with zero or
        /// false; Prism's DelegateCommand&lt;T&gt; instead throws from its constructor when T is a
        /// value type that is not nullable.
        /// </summary>
        private static T Cast(object parameter) => parameter == null ? default(T) : (T)parameter;
    }
}
