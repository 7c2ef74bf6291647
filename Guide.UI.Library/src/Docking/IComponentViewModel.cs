using Jaldanex.Guide.Ui.Mvvm;

namespace Jaldanex.Guide.Ui.Docking
{
    /// <summary>
    /// A view model hosted as a component (tool panel or editor) in the docking layout.
    /// </summary>
    public interface IComponentViewModel : IViewModel
    {
    }
}
