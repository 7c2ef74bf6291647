using Jaldanex.Guide.Studio.Model.Elements;
using Jaldanex.Guide.Ui.Controls.Formatting;
using Jaldanex.Guide.Utilities;

namespace Jaldanex.Guide.Studio.Namespaces.ViewModels
{
    /// <summary>
    /// Initializer for parts that all come from one namespace: that namespace is selected at first.
    /// </summary>
    internal class NamespaceSelectionOverlayInitializer : INamespaceSelectionOverlayInitializer
    {
        private readonly INamespace _namespace;
        private readonly bool _movesNamespace;

        /// <param name="namespace">The namespace the parts come from.</param>
        /// <param name="movesNamespace">Whether the part that moves is itself a namespace.</param>
        public NamespaceSelectionOverlayInitializer(INamespace @namespace, bool movesNamespace)
        {
            Precondition.IsNotNull(@namespace, nameof(@namespace));
            _namespace = @namespace;
            _movesNamespace = movesNamespace;
        }

        public INamespace GetInitialSelection()
        {
            return _namespace;
        }

        public FormattedString GetMoveFromHeader(IProjectContext projectContext)
        {
            return new FormattedString().Bold(_namespace.ToPartName(projectContext));
        }

        public FormattedString GetMoveFromTooltip(IProjectContext projectContext)
        {
            return new FormattedString().Text(_movesNamespace ? Resources.MoveToOverlay_To_Description : Resources.MoveToOverlay_From_Description);
        }
    }
}
