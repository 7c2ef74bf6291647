/*
 * A string comparer that orders displayed event view models by the name of their namespace view
 * model.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels;
using Jaldanex.Guide.Ui;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.Behaviors
{
    internal class SortDisplayedEventViewModelNamespaceName : DefaultStringComparer<DisplayedEventViewModel>
    {
        public SortDisplayedEventViewModelNamespaceName() : base(vm => vm.Namespace.Name)
        {
        }
    }
}
