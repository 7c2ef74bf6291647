using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Controls.Formatting;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// Sets up the <see cref="NamespaceSelectionOverlayViewModel"/> for the parts that move: the namespace selected
    /// at first and the header and tooltip that tell where they come from.
    /// </summary>
    internal interface INamespaceSelectionOverlayInitializer
    {
        INamespace GetInitialSelection();

        FormattedString GetMoveFromHeader(IProjectContext projectContext);

        FormattedString GetMoveFromTooltip(IProjectContext projectContext);
    }
}
