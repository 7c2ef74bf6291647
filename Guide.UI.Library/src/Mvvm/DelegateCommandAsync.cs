namespace Jaldanex.Guide.Ui.Mvvm
{
    using System;

    using Prism.Commands;

    /// <inheritdoc />
    public class DelegateCommandAsync : DelegateCommand, IAsyncCommand
    {
        /// <inheritdoc />
        public DelegateCommandAsync(Action executeMethod)
            : base(executeMethod)
        {
        }

        /// <inheritdoc />
        public DelegateCommandAsync(Action executeMethod, Func<bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
