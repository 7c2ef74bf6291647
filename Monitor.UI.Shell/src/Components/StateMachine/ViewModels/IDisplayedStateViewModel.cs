/*
 * Contract for a displayed state with a settable name and one settable child state, so states form
 * a chain.
 */
namespace Jaldanex.Guide.Monitor.Ui.Components.StateMachine.ViewModels
{
    public interface IDisplayedStateViewModel
    {
        string Name { get; set; }
        IDisplayedStateViewModel Child { get; set; }
    }
}
