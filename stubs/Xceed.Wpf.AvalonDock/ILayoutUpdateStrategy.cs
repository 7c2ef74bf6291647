// Stand-in for Xceed AvalonDock: the hook a DockingManager consults before it inserts an
// anchorable that comes from its AnchorablesSource.
namespace Xceed.Wpf.AvalonDock.Layout
{
    public interface ILayoutUpdateStrategy
    {
        /// <summary>Returns true when it has placed the anchorable itself.</summary>
        bool BeforeInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableToShow, ILayoutContainer destinationContainer);
    }
}
