/*
 * Creates value view models from a ModelValue, with a separate method that builds a
 * ListValueViewModel for a given index.
 */
using Jaldanex.Guide.Monitor.Model.Value;

namespace Jaldanex.Guide.Monitor.Ui.Values.ViewModels
{
    public interface IValueViewModelFactory
    {
        IValueViewModel CreateWithModelValue(ModelValue modelValue);
        ListValueViewModel CreateListValueViewModelWithModelValue(ModelValue modelValue, uint index);
    }
}
