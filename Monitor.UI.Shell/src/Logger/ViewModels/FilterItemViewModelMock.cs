/*
 * Design-time filter item: it stores a description and an icon key, starts active, and its toggle
 * command only writes a console line.
 */
using System;
using Jaldanex.Guide.Monitor.Ui.Dialogs;
using Jaldanex.Guide.Monitor.Ui.Logger.Models;
using Prism.Commands;
using Jaldanex.Guide.Monitor.Ui.Logger.Utilities;

namespace Jaldanex.Guide.Monitor.Ui.Logger.ViewModels
{
    public class FilterItemViewModelMock : IFilterItemViewModel
    {
        /// <summary>
        /// Description of the filter item like "Alarms".
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Key of the icon resource, i.e. the associated <see cref="DrawingImage"/>.
        /// </summary>
        public string IconKey { get; private set; }

        /// <summary>
        /// When the filter item is activated, the associated log entries will be visible.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Invoke this command to change the activation of the filter.
        /// </summary>
        public System.Windows.Input.ICommand ToggleActivationCommand { get; private set; }

        public FilterItemViewModelMock(string description, string iconKey)
        {
            Description = description;
            IconKey = iconKey;
            IsActive = true;
            // Created without a canExecute delegate, so the command can always execute.
            ToggleActivationCommand = new DelegateCommand(ToggleActivation);
        }

        private void ToggleActivation()
        {
            // IsActive is not flipped and no change notification is raised, so a bound view shows
            // the filter as active regardless of clicks.
            Console.WriteLine("ToggleActivationCommand triggered.");
        }
    }
}
