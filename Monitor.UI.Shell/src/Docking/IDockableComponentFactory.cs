using System.ComponentModel.Composition;

namespace Jaldanex.Guide.Monitor.Ui.Docking
{
    /// <summary>
    /// Provides all necessary information for docking a component.
    /// </summary>
    public interface IDockableComponentFactory
    {
        /// <summary>
        /// Gets the part of the content ID which is used to identify docking components of the same type.
        /// </summary>
        string ContentIdBase { get; }

        /// <summary>
        /// Gets the title of the docking component.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Creates an instance of the view model that is wrapped by the <see cref="IDockableWindowViewModel" /> instance done by an
        /// <see cref="IDockableComponentFactory" />.
        /// </summary>
        /// <returns>The wrapped view model.</returns>
        IDockableComponentViewModel CreateComponent();
    }
}
