/*
 * Represents one toggleable category filter button in the logger view. It copies the icon and
 * order from its ILoggerCategory and holds the command run on toggle. Its tooltip switches between
 * the hide and show resource strings as IsSelected changes.
 */
using System.Windows.Input;
using Jaldanex.Guide.Monitor.Properties;
using Jaldanex.Guide.Monitor.Ui.Components.Logger.LoggerCategories;
using Prism.Mvvm;

namespace Jaldanex.Guide.Monitor.Ui.Components.Logger.ViewModels
{
    internal class LogEntryFilterViewModel : BindableBase
    {
        private bool _isSelected;

        public ILoggerCategory LoggerCategory { get; }

        public int Order { get; }

        public string ToolTip => IsSelected ? GetTooltip(Resources.Logger_Entry_Filter_Tooltip_Hide) : GetTooltip(Resources.Logger_Entry_Filter_Tooltip_Show);

        private string GetTooltip(string action)
        {
            // Joins the action text, a space and the lowercased category name. For example, a
            // generic category produces the hide or show text followed by its name in lower case.
            return string.Format(action + " " + LoggerCategory.Name.ToLower());
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // ToolTip is derived from IsSelected, so its change notification is raised only
                // when SetProperty reports an actual change of value.
                if (SetProperty(ref _isSelected, value))
                {
                    OnPropertyChanged(() => ToolTip);
                }
            }
        }

        public string Icon { get; }

        public ICommand ToggleFilterCommand { get; set; }

        public LogEntryFilterViewModel(ICommand toggleCommand, ILoggerCategory loggerCategory)
        {
            // Filters start selected, so every category is visible initially.
            IsSelected = true;
            ToggleFilterCommand = toggleCommand;

            LoggerCategory = loggerCategory;

            Icon = LoggerCategory.Icon;
            Order = LoggerCategory.Order;
        }
    }
}
