/*
 * A string comparer that orders displayed event view models by the name of their underlying event.
 */
using Jaldanex.Guide.Monitor.Ui.Components.Events.ViewModels;
using Jaldanex.Guide.Ui;

namespace Jaldanex.Guide.Monitor.Ui.Components.Events.Behaviors
{
    internal class SortDisplayedEventViewModelItemName : DefaultStringComparer<DisplayedEventViewModel>
    {
        public SortDisplayedEventViewModelItemName() : base(vm => vm.Event.Name)
        {
        }
    }
}
