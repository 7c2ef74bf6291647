/*
 * Extends AvalonDock's ILayoutUpdateStrategy with two overloads that apply layout constraints, one
 * to an anchorable and one to a document.
 */
using Xceed.Wpf.AvalonDock.Layout;

namespace Jaldanex.Guide.Ui.Docking
{
    public interface IWorkbenchLayoutStrategy : ILayoutUpdateStrategy
    {
        void ApplyLayoutConstraints(LayoutAnchorable anchorable);

        void ApplyLayoutConstraints(LayoutDocument document);
    }
}
