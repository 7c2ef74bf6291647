namespace Jaldanex.Guide.Ui.Mvvm
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using Prism.Commands;

    /// <inheritdoc />
    public class DelegateCommandAsync<T> : DelegateCommand<T>, IAsyncCommand<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommandAsync{T}"/> class from the given function.
        /// </summary>
        /// <param name="executeMethod">Command execution method.</param>
        /// <returns>DelegateCommandAsync.</returns>
        public static DelegateCommandAsync<T> FromFunc(Func<T, Task> executeMethod)
        {
            return new DelegateCommandAsync<T>(executeMethod);
        }

        /// <inheritdoc />
        public DelegateCommandAsync(Action<T> executeMethod)
            : base(executeMethod)
        {
        }

        /// <inheritdoc />
        public DelegateCommandAsync(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }

        private DelegateCommandAsync(Func<T, Task> executeMethod)
            : base(executeMethod)
        {
        }
    }
}
